/*
 * Drives the tutorial through scripted taps, drags and waits with Play, then checks the screen
 * text it returns and the managers' state. Each test starts from Boot or from a saved server
 * state. StartTutorial clears the opening dialogues so the hand and mana are on screen. The first
 * test plays every step through the win, the summoner choice, home and the tutorial chest; the
 * others check a misplaced drop, skipping, and a replay after the tutorial is done.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial match (Tutorial_Parte_3) and the tutorial outside it, as a new player plays them.
public class TutorialTests : GameTest
{
	/// <summary>
	/// Each tap on this path advances one notification dialogue.
	/// </summary>
	const string Dialogue = "tap NotificationManager/NotificationCanvas/Dialogue";

	// Boot, the first dialogues: the player's hand is drawn and the mana given.
	static string StartTutorial()
	{
		Assert.Equal("Tutorial_Parte_3", Boot());
		Play(Dialogue);
		// The second dialogue's output is joined with "show" so callers can assert on the hint and
		// mana shown after both dialogues.
		return Play(Dialogue) + Play("show");
	}

	[Fact]
	public void TutorialStepsLeadToTheSummonerSelectionAndHomePaysItsDropAndChestOnce()
	{
		string screen = StartTutorial();
		Assert.Contains("hint ManoCheDragga: card 1 to cell 0,1", screen);
		Assert.Contains("mana 10", screen);
		// Card 1 goes to 0,1 as the hint asks, then three more cards; the two dialogues after them
		// come before the Zampa hint.
		foreach (string drag in new[] { "drag 1 0,1", "drag 2 3,0", "drag 3 1,0", "drag 4 2,1" }) Play(drag);
		Play(Dialogue);
		Assert.Contains("hint Zampa: cell 2,3 to cell 1,3", Play(Dialogue) + Play("show"));
		Play("drag 2,3 1,3");
		Play(Dialogue);
		Assert.Contains("hint TutorialTap", Play(Dialogue) + Play("show"));
		foreach (string tap in new[] { "tap card 1", "tap card 3", "tap card 4", Dialogue, "tap card 1", "tap card 1", "tap card 1", "tap card 1", "tap Canvas/FaseButton" }) Play(tap);
		Assert.Contains("hint TapOnSt", Play(Dialogue) + Play("show"));
		Play("tap Canvas/SummonerSpecial");
		// The special brings the right summoner's hp to 0, which ends the match.
		Assert.Equal(0, GameManager.Instance.rightSS.GetCurrentHp());

		Play("tap Canvas/Win/GoToSummonerSelection");
		Play("tap Canvas/Summoner_2");
		Play("tap Canvas/Select");
		screen = Play("wait 3") + Play("show");
		Assert.Contains("textSoftMoney: 500", screen);
		Assert.Contains("textHardMoney: 20", screen);
		Assert.Contains("Slot0/buttonReady/textReady", screen);
		// After the tutorial victory the match info still counts 0 wins.
		Assert.Equal(0, MatchManager.Instance.GetMatchInfo().win);

		// The tutorial chest opens at once: 8 cards and 2 runes, then the tutorial is over.
		int cards = new PedineInfoWrapper().FromJSON(PlayerPrefs.GetString("army_info")).storedArmyList.Sum(a => a.num);
		Play("tap Canvas/Chests/Slot0");
		// Taps through the open-chest popup until it is gone, at most 12 times, so a popup that
		// never closes cannot loop the test.
		for (int i = 0; i < 12 && Play("show").Contains("PopupOpenChest"); i++) Play("tap Canvas/PopupOpenChest");
		Assert.Equal(1, SaveManager.Instance.LoadTutorial());
		Assert.Empty(GameUtility.chest.notFreeChestList);
		Assert.Equal(cards + 8, new PedineInfoWrapper().FromJSON(PlayerPrefs.GetString("army_info")).storedArmyList.Sum(a => a.num));

		// The next chest keeps its timer.
		Assert.True(GameUtility.chest.AddNewChest(ChestType.ARENA_CHEST_STANDARD, 1));
		// Unlike the tutorial chest, a newly added arena chest does not start ready.
		Assert.False(GameUtility.chest.notFreeChestList[0].ready);
	}

	[Fact]
	public void ADropOnAnotherCellLeavesTheStepWaiting()
	{
		StartTutorial();
		// Card 1 goes to 1,0 instead of the hinted 0,1: it stays in hand, no mana is spent and the
		// field stays empty.
		Play("drag 1 1,0");
		string screen = Play("show");
		Assert.Contains("card 1: DENEB FULMINE, mana 2", screen);
		Assert.Contains("mana 10", screen);
		Assert.Empty(GameManager.Instance.leftSS.GetPedineInCampo());
	}

	[Fact]
	public void SkippingPaysTheFirstRunDrop()
	{
		StartTutorial();
		Play("tap Canvas/SkipTutorial");
		Assert.Equal("SummonerSelection_Scene", ActiveScene);
		// Skipping pays the same 500 and 20 as finishing, and queues a TRAINING chest.
		Assert.Equal((500, 20), (EconomyManager.Instance.GetSoftMoney(), EconomyManager.Instance.GetHardMoney()));
		Assert.Equal(ChestType.TRAINING, GameUtility.chest.notFreeChestList[0].ctype);
	}

	[Fact]
	public void AReplayPaysNothing()
	{
		// tutorial_info "1" marks the tutorial as done, so Boot lands on Home_Scene.
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "tutorial_info", "1" } });
		Assert.Equal("Home_Scene", Boot());
		ScenesManager.Instance.LoadlLevel("Tutorial_Parte_3");
		Play("wait 1");
		Play(Dialogue);
		int coins = EconomyManager.Instance.GetSoftMoney(), gems = EconomyManager.Instance.GetHardMoney();
		// The match is ended directly rather than step by step; leaving it returns home with money
		// and chests unchanged.
		GameManager.Instance.rightSS.BeAttacked(int.MaxValue);
		GameManager.Instance.finePartita(1);
		Play("tap Canvas/Win/GoToSummonerSelection");
		Assert.Equal("Home_Scene", ActiveScene);
		Assert.Equal((coins, gems), (EconomyManager.Instance.GetSoftMoney(), EconomyManager.Instance.GetHardMoney()));
		Assert.Empty(GameUtility.chest.notFreeChestList);
	}
}
