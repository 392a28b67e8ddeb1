/*
 * Builds the store in code. A StoreController and its view share one object that stays inactive
 * until the end, and the tiles, chests, popups and packs are made on a canvas and handed to the
 * view or its PopupStoreController. Groups with their own scripts, such as the chests and coin
 * packs, are also made inactive, wired, then activated, so their Awake waits for the wiring. The
 * card box and the chest reveal come from Box and from HomeScene's popup helpers. Home() and
 * UserInfoPanel both wire the top bar's money through Money.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part for Store_Scene: the top bar, the offer's timer, five card and three rune tiles (the server's
// cards and runes of a day), the two coin packs of the price table, the card/rune and coin-pack popups and the
// close button, the chests on sale (rare for coins, extraordinary and legendary for gems) with their popup and
// reveal (its units' camera and element tints), two gem packs and the video for coins. Home's store button comes
// from Home().
public static class StoreScene
{
	public static void Build()
	{
		DeckScene.Units();
		Transform ui = MatchScene.Make("Canvas").AddComponent<Canvas>().transform;
		GameObject go = MatchScene.Make("StoreController");
		// Kept inactive until the last line, so the Awake and OnEnable of StoreController and of
		// the view see every field set.
		go.SetActive(false);
		StoreController store = go.AddComponent<StoreController>();
		StoreViewController view = store.viewController = go.AddComponent<StoreViewController>();
		view.scroll = MatchScene.Ui<ScrollRect>("Scroll", ui);
		view.scroll.content = MatchScene.Make("Content", view.scroll.transform).AddComponent<RectTransform>();
		view.timerStoreCard = MatchScene.Ui<TextMeshProUGUI>("Timer", ui);
		view.popupController = MatchScene.Ui<PopupStoreController>("PopupStoreController", ui);
		// Made inactive here and activated just before the controller, at the end of Build.
		UserInfoPanelGUI bar = UserInfoPanel(ui);
		MatchScene.Ui<Button>("Close", ui).onClick.AddListener(store.StoreClosed);

		view.cardStoreList = new List<PanelSingleCardStore>();
		// Card1 to Card5 are added in order, so a tile's index in the view's list is its number
		// minus one.
		for (int i = 1; i <= 5; i++)
		{
			PanelSingleCardStore tile = MatchScene.Ui<PanelSingleCardStore>("Card" + i, ui);
			tile.textName = MatchScene.Ui<TextMeshProUGUI>("Name", tile.transform);
			tile.textRarity = MatchScene.Ui<TextMeshProUGUI>("Rarity", tile.transform);
			tile.numOfCardToBuy = MatchScene.Ui<TextMeshProUGUI>("Copies", tile.transform);
			tile.barContainer = MatchScene.Ui<Image>("Bar", tile.transform);
			tile.barOfCardToBuy = MatchScene.Ui<Image>("Fill", tile.barContainer.transform);
			tile.cardCost = MatchScene.Ui<TextMeshProUGUI>("Cost", tile.transform);
			tile.iconCost = MatchScene.Ui<Image>("CostIcon", tile.transform);
			tile.maxLevelLayer = MatchScene.Make("MaxLevel", tile.transform);
			// Each tile gets its own box, and the tile's whole object is its button.
			tile.boxPedina = Box(tile.transform);
			tile.boxButton = tile.gameObject.AddComponent<Button>();
			tile.boxButton.onClick.AddListener(tile.BoxPressed);
			view.cardStoreList.Add(tile);
		}
		GameObject onSaleChests = MatchScene.Make("Chests", ui);
		// Stays inactive while its chests are wired, until the chest popups below exist.
		onSaleChests.SetActive(false);
		PanelChestStore chests = onSaleChests.AddComponent<PanelChestStore>();
		chests.chestPanelArray = new PanelSingleChestConsumable[3];
		ChestType[] onSale = { ChestType.RARE_CHEST, ChestType.EXTRAORDINARY, ChestType.LEGGENDARY };
		for (int i = 0; i < onSale.Length; i++)
		{
			// Each chest object is named after its ChestType, for example RARE_CHEST, and keeps
			// that type. Its buy child gets a shine effect.
			PanelSingleChestConsumable chest = MatchScene.Ui<Button>(onSale[i].ToString(), chests.transform).gameObject.AddComponent<PanelSingleChestConsumable>();
			chest.chestType = onSale[i];
			chest.buttonBuy = MatchScene.Make("buttonBuy", chest.transform);
			chest.buttonBuy.AddComponent<EffectSpriteShine>();
			chest.GetComponent<Button>().onClick.AddListener(chest.ChestPressed);
			// The array slot takes what Wiring.Fill returns for the chest, after the tap listener
			// has been added.
			chests.chestPanelArray[i] = Wiring.Fill(chest);
		}
		PopupStoreChest info = view.popupController.popupInfoChestConsumable = HomeScene.Popup<PopupStoreChest>("PopupChest", ui);
		info.canvas = info.gameObject;
		// Six stripes here, against four on Home's speed-up popup.
		info.stripeDescription = new TextMeshProUGUI[6];
		for (int i = 0; i < 6; i++) info.stripeDescription[i] = MatchScene.Ui<TextMeshProUGUI>("Stripe" + i, info.transform);
		Wiring.Button("Buy", info.transform, info.BuyButtonPressed);
		Wiring.Button("Close", info.transform, info.CloseButtonPressed);
		// The same chest reveal as Home's, made by HomeScene.OpenChestPopup.
		view.popupController.popupOpenChest = HomeScene.OpenChestPopup(ui);
		onSaleChests.SetActive(true);

		view.runeStoreList = new List<PanelSingleRuneStore>();
		for (int i = 1; i <= 3; i++)
		{
			PanelSingleRuneStore tile = MatchScene.Ui<PanelSingleRuneStore>("Rune" + i, ui);
			tile.textName = MatchScene.Ui<TextMeshProUGUI>("Name", tile.transform);
			tile.boxRuna = MatchScene.Ui<Image>("Rune", tile.transform);
			tile.numOfRuneToBuy = MatchScene.Ui<TextMeshProUGUI>("Owned", tile.transform);
			tile.barOfRuneToBuy = MatchScene.Ui<Image>("Bar", tile.transform);
			tile.runeCost = MatchScene.Ui<TextMeshProUGUI>("Cost", tile.transform);
			tile.iconCost = MatchScene.Ui<Image>("CostIcon", tile.transform);
			tile.boxButton = tile.gameObject.AddComponent<Button>();
			tile.boxButton.onClick.AddListener(tile.BoxPressed);
			view.runeStoreList.Add(tile);
		}

		// The popups keep their scripts on an active object and show their panel ("canvas").
		PopupStoreBuyCard buy = view.popupController.popupBuyCard = MatchScene.Ui<PopupStoreBuyCard>("PopupBuyCard", ui);
		buy.canvas = MatchScene.Make("Panel", buy.transform);
		buy.cardName = MatchScene.Ui<TextMeshProUGUI>("Name", buy.canvas.transform);
		buy.cardPrefab = Box(buy.canvas.transform);
		buy.imageRuna = MatchScene.Ui<Image>("Rune", buy.canvas.transform);
		buy.numOfCard = MatchScene.Ui<TextMeshProUGUI>("Remaining", buy.canvas.transform);
		buy.buttonSingle = MatchScene.Ui<Button>("BuySingle", buy.canvas.transform);
		buy.costSingleCard = MatchScene.Ui<TextMeshProUGUI>("Cost", buy.buttonSingle.transform);
		buy.buttonSingle.onClick.AddListener(buy.BuySingleCard);
		buy.buttonAll = MatchScene.Ui<Button>("BuyAll", buy.canvas.transform);
		buy.costAllCard = MatchScene.Ui<TextMeshProUGUI>("Cost", buy.buttonAll.transform);
		buy.buttonAll.onClick.AddListener(buy.BuyAllCard);
		MatchScene.Ui<Button>("Close", buy.canvas.transform).onClick.AddListener(buy.HidePopup);
		buy.canvas.SetActive(false);

		// EconomyManager.Instance must already exist here. The count of soft-money packs in its
		// reward table sets both the sprite array's size and how many coin packs are built.
		EconomyRewardElement prices = EconomyManager.Instance.economyReward;
		PopupStoreConvertMoney convert = view.popupController.popupConverMoney = MatchScene.Ui<PopupStoreConvertMoney>("PopupConvertMoney", ui);
		// This array is only sized here, not filled. Every coin pack below gets this same array
		// reference, so anything later written into it is seen by the popup and all packs alike.
		convert.imageCoinsCosts = new Sprite[prices.numOfSoftMoneyPack.Count];
		convert.canvas = MatchScene.Make("Panel", convert.transform);
		convert.imageCoins = MatchScene.Ui<Image>("Coins", convert.canvas.transform);
		convert.textQuestion = MatchScene.Ui<TextMeshProUGUI>("Question", convert.canvas.transform);
		convert.textCost = MatchScene.Ui<TextMeshProUGUI>("Cost", convert.canvas.transform);
		MatchScene.Ui<Button>("Buy", convert.canvas.transform).onClick.AddListener(convert.ButtonBuyPressed);
		MatchScene.Ui<Button>("Close", convert.canvas.transform).onClick.AddListener(convert.ButtonClosePressed);
		convert.canvas.SetActive(false);

		for (int i = 1; i <= prices.numOfSoftMoneyPack.Count; i++)
		{
			GameObject pack = MatchScene.Make("CoinPack" + i, ui);
			// Each pack is inactive while it is wired and is activated right afterwards, so its
			// Awake sees its fields.
			pack.SetActive(false);
			PanelSingleSoftMoney coins = pack.AddComponent<PanelSingleSoftMoney>();
			// One-based: with two packs, CoinPack1 and CoinPack2 get indices 1 and 2.
			coins.softMoneyIndex = i;
			coins.imageCoinsCosts = convert.imageCoinsCosts;
			coins.imageCoins = MatchScene.Ui<Image>("Coins", pack.transform);
			coins.textPackName = MatchScene.Ui<TextMeshProUGUI>("Name", pack.transform);
			coins.textValue = MatchScene.Ui<TextMeshProUGUI>("Value", pack.transform);
			coins.textCost = MatchScene.Ui<TextMeshProUGUI>("Cost", pack.transform);
			pack.AddComponent<Button>().onClick.AddListener(coins.ButtonBoxPressed);
			pack.SetActive(true);
		}

		// The gem packs (the store's products, which their InAppElement wires) and the video for coins
		for (int i = 1; i <= 2; i++)
		{
			InAppElement gems = MatchScene.Ui<Button>("GemPack" + i, ui).gameObject.AddComponent<InAppElement>();
			// The loop index produces hm_pack_1 and hm_pack_2.
			gems.id = "hm_pack_" + i;
			gems.value = MatchScene.Ui<TextMeshProUGUI>("Value", gems.transform);
			gems.price = MatchScene.Ui<TextMeshProUGUI>("Price", gems.transform);
			gems.currency = MatchScene.Ui<TextMeshProUGUI>("Currency", gems.transform);
		}
		ShowRewardedAdsForCoins video = MatchScene.Ui<Button>("Video", ui).gameObject.AddComponent<ShowRewardedAdsForCoins>();
		// The string is passed as it stands to ShowRewardedAdsForCoins.
		video.posizionePulsante = "store";
		video.GetComponent<Button>().onClick.AddListener(video.ShowRewardedAd);

		bar.gameObject.SetActive(true);
		// The bar is activated first, then the controller, whose activation runs its held-back
		// Awake and OnEnable.
		go.SetActive(true);
	}

	// Home's store button (ButtonMapStore) and the top bar's coins and gems, which open the store at their packs.
	public static void Home(Transform ui, UserInfoPanelGUI info)
	{
		// Stays inactive until ButtonMapStore's notification and icon are set.
		GameObject go = MatchScene.Make("Store", ui);
		go.SetActive(false);
		ButtonMapStore store = go.AddComponent<ButtonMapStore>();
		store.notification = MatchScene.Make("Notification", go.transform);
		store.icon = MatchScene.Ui<Image>("Icon", go.transform);
		go.AddComponent<Button>().onClick.AddListener(store.ButtonStorePressed);
		go.SetActive(true);
		// Money reads info's money texts, which Home never sets, so the caller's top bar must
		// already have them; HomeScene fills it before making this call.
		Money(info);
	}

	static void Money(UserInfoPanelGUI info)
	{
		// If either text is missing, this line throws a NullReferenceException.
		info.textSoftMoney.gameObject.AddComponent<Button>().onClick.AddListener(info.ButtonSoftMoneyPressed);
		info.textHardMoney.gameObject.AddComponent<Button>().onClick.AddListener(info.ButtonHardMoneyPressed);
	}

	// The top bar, as Home's, hidden until the store is wired.
	static UserInfoPanelGUI UserInfoPanel(Transform ui)
	{
		GameObject bar = MatchScene.Make("UserInfoPanel", ui);
		bar.SetActive(false);
		// Every field is set by hand here, unlike Home's bar, whose texts come from Wiring.Fill.
		UserInfoPanelGUI info = bar.AddComponent<UserInfoPanelGUI>();
		info.textSoftMoney = MatchScene.Ui<TextMeshProUGUI>("SoftMoney", bar.transform);
		info.textHardMoney = MatchScene.Ui<TextMeshProUGUI>("HardMoney", bar.transform);
		info.userImage = MatchScene.Ui<Image>("UserImage", bar.transform);
		info.textUsername = MatchScene.Ui<TextMeshProUGUI>("Username", bar.transform);
		info.textTropy = MatchScene.Ui<TextMeshProUGUI>("Trophies", bar.transform);
		info.imageSummoner = MatchScene.Ui<Image>("Summoner", bar.transform);
		info.levelSummoner = MatchScene.Ui<TextMeshProUGUI>("Level", bar.transform);
		info.summonerXpValue = MatchScene.Ui<TextMeshProUGUI>("Xp", bar.transform);
		info.summonerBarXp = MatchScene.Ui<Image>("XpBar", bar.transform);
		Money(info);
		return info;
	}

	// A unit's box (DeckBoxArmyPrefab) as the tiles and the popup show it.
	static DeckBoxArmyPrefab Box(Transform parent)
	{
		DeckBoxArmyPrefab box = MatchScene.Ui<DeckBoxArmyPrefab>("Box", parent);
		box.avatar = MatchScene.Ui<Image>("Avatar", box.transform);
		box.background = MatchScene.Ui<Image>("Background", box.transform);
		box.element = MatchScene.Ui<Image>("Element", box.transform);
		box.manaCost = MatchScene.Ui<TextMeshProUGUI>("Mana", box.transform);
		box.level = MatchScene.Ui<TextMeshProUGUI>("Level", box.transform);
		box.stars = new List<GameObject>();
		// Star1 to Star5 go into the list in order, so stars[0] is Star1.
		for (int i = 1; i <= 5; i++)
			box.stars.Add(MatchScene.Make("Star" + i, box.transform));
		box.evolutionPanel = MatchScene.Make("Evolution", box.transform);
		box.evolutionBar = MatchScene.Ui<Image>("Bar", box.evolutionPanel.transform);
		box.evolutionValue = MatchScene.Ui<TextMeshProUGUI>("Value", box.evolutionPanel.transform);
		box.evolveReady = MatchScene.Make("EvolveReady", box.transform);
		box.newLabel = MatchScene.Make("New", box.transform);
		return box;
	}
}
