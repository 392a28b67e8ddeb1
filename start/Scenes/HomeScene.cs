/*
 * Builds the home screen in code under a single canvas. The canvas stays inactive while components
 * are added, fields set and buttons wired, so Unity holds back each component's Awake and OnEnable
 * until the canvas is activated at the end. Some later steps read fields that an earlier
 * Wiring.Fill call set, such as the arena panel and the news canvas, so the order of the calls
 * matters. OpenChestPopup and Popup are also used by the store scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part for Home_Scene: the top bar (HomeGuiController.userInfoPanel), the arena, the training widget and
// camp, the map's buttons (leaderboard, match log, quest, news, Facebook friends), the season cup, the reward of the last
// match (RewardScript), the chest slots, the free chest, the popups (PopupController: open chest, speed-up, settings,
// news, review, user info) and the tutorial outside the match, hidden until RewardScript shows it.
public static class HomeScene
{
	/// <summary>
	/// Sets both the size of the chest panel's array and the Slot0 to Slot3 objects made for it.
	/// </summary>
	public const int chestSlots = 4;

	public static void Build()
	{
		DeckScene.Units();
		Transform ui = MatchScene.Make("Canvas").AddComponent<Canvas>().transform;
		ui.gameObject.SetActive(false);
		UserInfoPanelGUI info = MatchScene.Make("UserInfoPanel", ui).AddComponent<UserInfoPanelGUI>();
		info.imageSummoner = MatchScene.Ui<Image>("imageSummoner", info.transform);
		DeckScene.SummonerPopup(ui, info);
		Wiring.Fill(info);
		HomeGuiController home = MatchScene.Make("HomeGuiController", ui).AddComponent<HomeGuiController>();
		home.userInfoPanel = info;
		// The next lines read arenaInfoPanel and the arena texts, which this method never assigns,
		// so they rely on this call having set them.
		Wiring.Fill(home);
		// The arena info's texts and image are on its panel, hidden with it.
		foreach (Component c in new Component[] { home.textArenaInfoName, home.textArenaInfoTrophies, home.imageArenaInfo }) c.transform.SetParent(home.arenaInfoPanel.transform, false);
		Wiring.Button("ArenaInfo", ui, home.ButtonArenaInfoPressed);
		Wiring.Button("Close", home.arenaInfoPanel.transform, home.ButtonArenaInfoClosePressed);

		ButtonHomeTraining training = Wiring.Fill(MatchScene.Ui<Button>("TrainingWidget", ui).gameObject.AddComponent<ButtonHomeTraining>());
		training.GetComponent<Button>().onClick.AddListener(training.ButtonTrainingPressed);
		ButtonMapTraining camp = Wiring.Fill(MatchScene.Ui<Button>("TrainingCamp", ui).gameObject.AddComponent<ButtonMapTraining>());
		camp.GetComponent<Button>().onClick.AddListener(camp.ButtonTrainingcampPressed);
		ButtonMapLeaderboard leaderboard = MatchScene.Ui<Button>("Leaderboard", ui).gameObject.AddComponent<ButtonMapLeaderboard>();
		leaderboard.GetComponent<Button>().onClick.AddListener(leaderboard.ButtonLeaderboardPressed);
		ButtonMapMatchLog matchLog = Wiring.Fill(MatchScene.Ui<Button>("MatchLog", ui).gameObject.AddComponent<ButtonMapMatchLog>());
		matchLog.GetComponent<Button>().onClick.AddListener(matchLog.ButtonLeaderboardPressed);
		ButtonMapQuest quest = Wiring.Fill(MatchScene.Ui<Button>("Quest", ui).gameObject.AddComponent<ButtonMapQuest>());
		quest.GetComponent<Button>().onClick.AddListener(quest.ButtonStorePressed);
		ButtonHomeNews news = Wiring.Fill(MatchScene.Ui<Button>("News", ui).gameObject.AddComponent<ButtonHomeNews>());
		news.GetComponent<Button>().onClick.AddListener(news.OpenExternalBrowser);
		ButtonHomeFacebookFriends facebook = MatchScene.Ui<Button>("FacebookFriends", ui).gameObject.AddComponent<ButtonHomeFacebookFriends>();
		facebook.GetComponent<Button>().onClick.AddListener(facebook.Buttonclick);
		Wiring.Fill(MatchScene.Make("SeasonCup", ui).AddComponent<PanelSeasonCupInfo>());
		// The top bar's own buttons: the profile, the leaderboard (the store's coin and gem tabs go with the store's button).
		info.textUsername.gameObject.AddComponent<Button>().onClick.AddListener(info.ButtonUserInfoPressed);
		info.textTropy.gameObject.AddComponent<Button>().onClick.AddListener(info.ButtonLeaderboardPressed);
		DeckScene.HomeButton(ui);
		StoreScene.Home(ui, info);

		PopupController popups = MatchScene.Make("Popups", ui).AddComponent<PopupController>();
		popups.popupOpenChest = OpenChestPopup(ui);
		// The chained assignment gives the same popup to the controller and to the local variable
		// used for wiring, and its root object is also its canvas.
		PopupStoreSpeedUp speedUp = popups.popupSpeedupChest = Popup<PopupStoreSpeedUp>("PopupSpeedUp", ui);
		speedUp.canvas = speedUp.gameObject;
		speedUp.popupController = popups;
		speedUp.stripeDescription = new TextMeshProUGUI[4];
		for (int i = 0; i < 4; i++) speedUp.stripeDescription[i] = MatchScene.Ui<TextMeshProUGUI>("Stripe" + i, speedUp.transform);
		speedUp.buttonOpen = Wiring.Button("Open", speedUp.transform, speedUp.OpenButtonPressed).gameObject;
		speedUp.buttonSpeedUp = Wiring.Button("SpeedUp", speedUp.transform, speedUp.BuyButtonPressed).gameObject;
		speedUp.backButton = Wiring.Button("Back", speedUp.transform, speedUp.CloseButtonPressed).gameObject;
		popups.popupSettings = SettingsPopup.Build(ui);
		PopupReview review = popups.popupReview = MatchScene.Make("PopupReview", ui).AddComponent<PopupReview>();
		review.canvas = MatchScene.Make("canvas", review.transform);
		review.starButtons = new Button[5];
		review.starFillImages = Wiring.Items("Fill", review.canvas.transform, 5);
		for (int i = 0; i < 5; i++)
		{
			// A fresh copy on each pass: a lambda that captured i itself would see 5 after the
			// loop, so every star would pass 5. With the copy, Star2 passes 2.
			int star = i;
			review.starButtons[i] = Wiring.Button("Star" + i, review.canvas.transform, () => review.ButtonStarPressed(star));
			review.starFillImages[i].SetActive(false);
		}
		Wiring.Button("Yes", review.canvas.transform, review.ButtonYesPressed);
		Wiring.Button("No", review.canvas.transform, review.ButtonNoPressed);
		Wiring.Button("Maybe", review.canvas.transform, review.ButtonMaybePressed);
		// The star popup's canvas starts hidden, while its PopupReview component stays on an
		// active object.
		review.canvas.SetActive(false);
		popups.popupNews = Wiring.Fill(MatchScene.Make("PopupNews", ui).AddComponent<PopupNews>());
		// popupNews.canvas is never set in this method, so this line relies on the Wiring.Fill
		// just above having set it.
		Wiring.Button("Close", popups.popupNews.canvas.transform, popups.popupNews.Hide);
		popups.popupNews.canvas.SetActive(false);
		LeaderboardScene.Home(ui, popups);
		Wiring.Fill(popups);

		PanelChestHome chests = MatchScene.Make("Chests", ui).AddComponent<PanelChestHome>();
		chests.chestPanelArray = new PanelSingleChest[chestSlots];
		for (int i = 0; i < chestSlots; i++)
		{
			// Each slot is a button object. Its open, ready and speed-up children are plain
			// objects that get their labels, plus a timer under speed-up, before Wiring.Fill and
			// the tap listener run. The slot then takes place i in the array.
			PanelSingleChest slot = MatchScene.Ui<Button>("Slot" + i, chests.transform).gameObject.AddComponent<PanelSingleChest>();
			slot.buttonOpen = MatchScene.Make("buttonOpen", slot.transform);
			slot.textOpen = MatchScene.Ui<TextMeshProUGUI>("textOpen", slot.buttonOpen.transform);
			slot.buttonReady = MatchScene.Make("buttonReady", slot.transform);
			slot.textReady = MatchScene.Ui<TextMeshProUGUI>("textReady", slot.buttonReady.transform);
			slot.buttonSpeedUp = MatchScene.Make("buttonSpeedUp", slot.transform);
			slot.textSpeedUp = MatchScene.Ui<TextMeshProUGUI>("textSpeedUp", slot.buttonSpeedUp.transform);
			slot.timerText = MatchScene.Ui<TextMeshProUGUI>("timerText", slot.buttonSpeedUp.transform);
			Wiring.Fill(slot);
			slot.GetComponent<Button>().onClick.AddListener(slot.ChestPressed);
			chests.chestPanelArray[i] = slot;
		}
		BoxFreeChest free = Wiring.Fill(MatchScene.Ui<Button>("FreeChest", ui).gameObject.AddComponent<BoxFreeChest>());
		free.GetComponent<Button>().onClick.AddListener(free.FreeChestPressed);

		// RewardScript gets the chest panel built above, so the chest slots must already exist at
		// this point.
		RewardScript reward = MatchScene.Make("Reward", ui).AddComponent<RewardScript>();
		reward.panelChestHome = chests;
		reward.tutorial = MatchScene.Make("TutorialSeiSempreTu", ui);
		reward.tutorial.AddComponent<TutorialSeiSempreTu>();
		// The tutorial object is made inactive, so TutorialSeiSempreTu's Awake waits until
		// something activates it.
		reward.tutorial.SetActive(false);
		// Parenting the model under an inactive Prefabs root keeps it out of the running scene
		// while RewardScript holds it as its prefab.
		GameObject chestModel = MatchScene.Make("ChestAnimated", MatchScene.Template("Prefabs").transform);
		chestModel.AddComponent<ChestAnimatePrefab>();
		reward.ChestAnimatedPrefab = chestModel;
		// The money, gem and trophy panels each hold a label named Dropped, and only their parent
		// tells them apart.
		reward.winPanel = MatchScene.Make("Win", reward.transform);
		reward.softMoneyPanel = MatchScene.Make("SoftMoney", reward.winPanel.transform);
		reward.droppedSoftText = MatchScene.Ui<TextMeshProUGUI>("Dropped", reward.softMoneyPanel.transform);
		reward.hardMoneyPanel = MatchScene.Make("HardMoney", reward.winPanel.transform);
		reward.droppedHardText = MatchScene.Ui<TextMeshProUGUI>("Dropped", reward.hardMoneyPanel.transform);
		reward.trofeiPanel = MatchScene.Make("Trophies", reward.winPanel.transform);
		reward.droppedTrofeiText = MatchScene.Ui<TextMeshProUGUI>("Dropped", reward.trofeiPanel.transform);
		reward.chestPanel = MatchScene.Make("Chest", reward.winPanel.transform);
		Wiring.Fill(reward);
		reward.winPanel.SetActive(false);
		QuestScene.Home(ui, info);
		// Activating the canvas now runs the held-back Awake and OnEnable of every component
		// beneath it, with all fields already in place.
		ui.gameObject.SetActive(true);
	}

	// The reveal of a chest: a tap on its background shows the next card or rune.
	internal static PopupStoreOpenChest OpenChestPopup(Transform ui)
	{
		PopupStoreOpenChest popup = Popup<PopupStoreOpenChest>("PopupOpenChest", ui);
		popup.allCanvas = popup.gameObject;
		popup.GetComponent<Button>().onClick.AddListener(popup.BackgroundTapped);
		// cardObject is not set here, so it must come from the Wiring.Fill inside Popup. It gets
		// five Star items.
		popup.cardObject.armyStars = Wiring.Items("Star", popup.cardObject.transform, 5);
		return popup;
	}

	// A popup: its root holds the component and is the canvas it shows and hides; a tap on its background is its button.
	internal static T Popup<T>(string name, Transform ui) where T : Component
	{
		// The root gets a Button and starts inactive, so T's Awake waits until the popup is first
		// shown. The caller gets back whatever Wiring.Fill returns for the new T.
		GameObject go = MatchScene.Ui<Button>(name, ui).gameObject;
		go.SetActive(false);
		return Wiring.Fill(go.AddComponent<T>());
	}
}
