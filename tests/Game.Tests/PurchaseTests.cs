/*
 * Checks gem packs bought through the store's billing and confirmed by the server, and the coin
 * reward for watching a video. Every test starts from InStore, which puts a trained player with no
 * money on the store screen. ServerGems reads the balance straight from the server so it can be
 * compared with what the screen shows.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The store's gem packs (the app store's billing, then the server's order) and the video for coins.
public class PurchaseTests : GameTest
{
	// A player past the training, with no money, in the store.
	static void InStore()
	{
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "training_info", "{\"cm\":6,\"end\":true}" } });
		Assert.Equal("Home_Scene", Boot());
		Assert.EndsWith("scene: Store_Scene\n", Play("tap Canvas/Store").Replace("\r", ""));
	}

	static string Show() { return Play("show").Replace("\r", ""); }

	static int ServerGems()
	{
		int gems = -1;
		// gems stays -1 until the callback stores the server's hm balance, and RunUntil waits for
		// that to happen.
		PlayFabClientAPI.GetUserCombinedInfo(new GetUserCombinedInfoRequest { GetVirtualCurrency = true }, r => gems = r.VirtualCurrency["hm"], null);
		Assert.True(EngineLoop.RunUntil(() => gems >= 0, 10));
		return gems;
	}

	[Fact]
	public void AGemPackShowsTheStoresPriceAndGivesItsGemsOnceForAPaidPurchaseTheServerAccepts()
	{
		InStore();
		Assert.Contains("text Canvas/GemPack1/Value: 100\ntext Canvas/GemPack1/Price: 4.99\ntext Canvas/GemPack1/Currency: EUR\n", Show());
		Play("tap Canvas/GemPack1");
		// Without a payment marked at the store, the billing refuses the purchase.
		Assert.Equal("PaymentDeclined", LastMessage);

		// Paid at the store, but no receipt the server accepts
		UnityPurchasing.MarkPaid("hm_pack_1");
		Play("tap Canvas/GemPack1");
		Assert.Equal("The order has not been paid", LastMessage);
		Assert.Equal(0, ServerGems());

		// Gems are granted only once the server accepts this paid receipt; the earlier paid but
		// unaccepted purchase left 0.
		PlayFabServer.AcceptReceipt(UnityPurchasing.MarkPaid("hm_pack_1"), "hm_pack_1");
		string screen = Play("tap Canvas/GemPack1") + Show();
		Assert.Contains("text Canvas/UserInfoPanel/HardMoney: 100\n", screen);
		Assert.Contains("button Canvas/GemPack1\n", screen);
		// The server balance equals exactly one pack, matching the screen.
		Assert.Equal(100, ServerGems());
	}

	[Fact]
	public void AConfirmationThatFailedCanBeRetried()
	{
		InStore();
		string order = null, confirmed = null, failed = null;
		PlayFabManager.Instance.StartAndPayInAppPuchase("hm_pack_1", r => order = r.OrderId, null);
		Assert.True(EngineLoop.RunUntil(() => order != null, 10));
		PlayFabServer.MarkOrderPaid(order);
		PlayFabServer.offline = true;
		// With the server offline, the confirmation reports an error instead of the order id.
		PlayFabManager.Instance.ConfirmLastInAppPurchase(r => confirmed = r.OrderId, e => failed = e.ErrorMessage);
		Assert.True(EngineLoop.RunUntil(() => failed != null, 10));

		PlayFabServer.offline = false;
		// The retry confirms the same order started earlier, so the manager keeps the last order
		// across a failed confirmation.
		PlayFabManager.Instance.ConfirmLastInAppPurchase(r => confirmed = r.OrderId, e => failed = e.ErrorMessage);
		Assert.True(EngineLoop.RunUntil(() => confirmed != null, 10));
		Assert.Equal(order, confirmed);
		Assert.Equal(100, ServerGems());
	}

	[Fact]
	public void TheVideoPaysFiftyCoinsOnlyWhenWatchedToTheEnd()
	{
		InStore();
		Play("tap Canvas/Video");
		// A video not watched to the end leaves the coins at 0.
		Assert.Contains("text Canvas/UserInfoPanel/SoftMoney: 0\n", Show());

		Advertisement.viewerOutcome = ShowResult.Finished;
		string screen = Play("tap Canvas/Video") + Show();
		Assert.Contains("text Canvas/UserInfoPanel/SoftMoney: 50\n", screen);
		Assert.Contains("+50", screen);
	}
}
