/*
 * Builds the match scene's objects in code: the camera, the board managers, the particle and card
 * templates, the UI canvas with its managers, the summoner HUD with its templates, and finally the
 * GameManager with both decks. Objects used as prefabs are kept inactive, either as Template roots
 * or under an inactive Prefabs root, so they never run in the scene. The GameManager's object
 * stays inactive while its fields are set and is activated last, and Build returns it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part for the match scenes: Playscreen_Scene, and Tutorial_Parte_3, the same board with the
// tutorial's managers. The plainest objects that the match code looks up by field, name, tag or component;
// Unity would load them from the scene file.
public static class MatchScene
{
	/// <summary>
	/// worldPositionStays false leaves the new object's local position, rotation and scale at their
	/// defaults under the parent.
	/// </summary>
	internal static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	internal static T Ui<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// An inactive root: components added to it or to its children run Awake only once it is
	/// activated, which is what lets it act as a prefab.
	/// </summary>
	internal static GameObject Template(string name)
	{
		GameObject go = Make(name);
		go.SetActive(false);
		return go;
	}

	public static void Build() { Build(false); }

	// tutorial: GameManagerTutorialNew with the tutorial's decks and scripted opponent.
	public static GameManager Build(bool tutorial)
	{
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		// Ten units up and six back, aimed at the board's origin.
		cam.transform.position = new Vector3(0, 10, -6);
		cam.transform.LookAt(Vector3.zero);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraRatio>();

		ClassPath paths = Make("ClassPath").AddComponent<ClassPath>();
		// Only the attack class walks two FORWARD steps; the other three classes walk one.
		paths.attackClassWalkPath = new List<Direction> { Direction.FORWARD, Direction.FORWARD };
		paths.defenseClassWalkPath = new List<Direction> { Direction.FORWARD };
		paths.rangeClassWalkPath = new List<Direction> { Direction.FORWARD };
		paths.wizardClassWalkPath = new List<Direction> { Direction.FORWARD };
		paths.attackClassAttackPath = 1;
		paths.defenseClassAttackPath = 1;
		paths.rangeClassAttackPath = 3;
		paths.wizardClassAttackPath = 2;

		Make("BoardSchemas").AddComponent<BoardSchemaUtility>();
		Make("Board").AddComponent<BoardManager>();

		ParticlesManager particles = Make("Particles").AddComponent<ParticlesManager>();
		particles.deathParticle = Template("Death");
		particles.fire = Template("Fire");
		particles.cardExplosion = Template("CardExplosion");
		particles.cooldownDecreased = Template("Cooldown");
		particles.elementsParticles = new[] { Template("E0"), Template("E1"), Template("E2"), Template("E3"), Template("E4"), Template("E5") };
		Make("Effects").AddComponent<EffectManager>();

		CardElements cards = Make("CardElements").AddComponent<CardElements>();
		GameObject symbol = Resources.Load<GameObject>("Cards/Symbol");
		cards.elements = new GameObject[7];
		cards.numbers = new GameObject[11];
		cards.specials = new GameObject[1];
		// Every element, number and special slot points at the same Symbol prefab.
		foreach (GameObject[] set in new[] { cards.elements, cards.numbers, cards.specials })
			for (int i = 0; i < set.Length; i++) set[i] = symbol;
		cards.magicInfos = new MagicInfo[7];
		// One card an element, as the scene holds them; the void slot holds the Seishin's void card when the player's deck
		// fields a SEISHIN, Vuoto otherwise.
		bool seishin = DeckManager.Instance != null && DeckManager.Instance.GetAllArmyInDeck().Exists(p => p.breed == Breed.SEISHIN);
		// The first MagicInfo for an element fills its slot, and a later one replaces it only when
		// whether it is a VuotoSeishin matches seishin. Example with seishin false and two entries
		// for one slot, one VuotoSeishin and one other: if the VuotoSeishin loads first it fills
		// the empty slot and the other entry replaces it; if the other loads first, the
		// VuotoSeishin fails the test. Either way the slot ends with the other entry. With no
		// DeckManager, seishin is false.
		foreach (MagicInfo magic in Resources.LoadAll<MagicInfo>("Magic"))
			if (cards.magicInfos[(int)magic.element] == null || magic.ability is VuotoSeishin == seishin)
				cards.magicInfos[(int)magic.element] = magic;
		cards.elementsSaturation = new float[7];

		GameObject ui = Make("Canvas");
		ui.AddComponent<Canvas>();
		Make("EventSystem").AddComponent<EventSystem>();
		// The canvas is active, so ManagerUI's Awake runs at once and sets Instance. Only scritte
		// and leaveGameWindow are wired; ManagerUI null-checks its other references, so its intro,
		// touch blocker, popup and info tab calls do nothing here.
		ManagerUI managerUI = ui.AddComponent<ManagerUI>();
		managerUI.scritte = Ui<TextMeshProUGUI>("Scritte", ui.transform);
		managerUI.leaveGameWindow = Make("LeaveGame", ui.transform);
		Ui<TextMeshProUGUI>("TimerTurn", ui.transform);
		Ui<Image>("Countdownflash", ui.transform);
		Ui<Button>("FaseButton", ui.transform).gameObject.AddComponent<FaseButton>();

		RuotaScript wheel = Make("Ruota", ui.transform).AddComponent<RuotaScript>();
		wheel.gameObject.AddComponent<Animator>();
		wheel.bonusMalus = Ui<TextMeshProUGUI>("BonusMalus", wheel.transform);
		wheel.bonusText = Ui<TextMeshProUGUI>("Bonus", wheel.transform);
		wheel.noBonusText = Ui<TextMeshProUGUI>("NoBonus", wheel.transform);
		DeckScene.UnitPopup(ui.transform);

		Make("Phases").AddComponent<ManagerFasePosizionamento>();
		Make("Actions").AddComponent<ManagerFaseAzione>();
		Make("Selection").AddComponent<SelectionManager>();
		// tutorialAI stays null outside the tutorial and is used only under the same flag further
		// down.
		AISummoner tutorialAI = null;
		if (tutorial) tutorialAI = Make("AI").AddComponent<AITutorialNew>();
		else Make("AI").AddComponent<AiManager>();
		EndGameManger end = Make("EndGame", ui.transform).AddComponent<EndGameManger>();
		end.winPanel = Make("Win", ui.transform);
		end.losePanel = Make("Lose", ui.transform);
		end.softMoneyText = Ui<TextMeshProUGUI>("SoftMoney", end.winPanel.transform);
		end.hardMoneyText = Ui<TextMeshProUGUI>("HardMoney", end.winPanel.transform);
		end.trophyText = Ui<TextMeshProUGUI>("Trophies", end.winPanel.transform);
		end.winPanel.SetActive(false);
		end.losePanel.SetActive(false);

		GameObject hud = Make("SummonersGUI", ui.transform);
		GameObject leftHud = Make("LeftSummonerGUI", hud.transform);
		GameObject rightHud = Make("RightSummonerGUI", hud.transform);
		Make("Indicators", leftHud.transform).AddComponent<IndicatorsManager>();
		// Both objects are named Indicators, and only their parents, the left and right HUDs, tell
		// them apart.
		Make("Indicators", rightHud.transform).AddComponent<IndicatorsManager>();

		GameObject follower = Template("SummonerHealtBar");
		SummonerFollower bar = follower.AddComponent<SummonerFollower>();
		bar.level = Ui<TextMeshProUGUI>("Level", follower.transform);
		bar.healtBar = Ui<Image>("Healt", follower.transform);
		bar.damageBar = Ui<Image>("Damage", follower.transform);
		bar.hpText = Ui<TextMeshProUGUI>("Hp", follower.transform);
		bar.popUp = Ui<TextMeshProUGUI>("PopUp", follower.transform);
		bar.icon = Make("Icon", follower.transform).AddComponent<SpriteRenderer>();
		// Activating the template while it is still a root runs its components' Awake here. Moving
		// it under the inactive Prefabs root then removes it from the scene while it stays active
		// itself, so copies made from it come out active.
		follower.SetActive(true);
		Transform prefabs = Template("Prefabs").transform;
		follower.transform.SetParent(prefabs);

		// Unlike the health bar, this template stays an inactive root, and gm.infoCanvasPrefab
		// points at its PedinaGui.
		GameObject info = Template("InfoCanvas");
		PedinaGui gui = info.AddComponent<PedinaGui>();
		info.AddComponent<PedinaFollower>();
		info.AddComponent<InfoCanvasPedina_Bar>();
		foreach (string n in new[] { "popUp", "popUp2", "stats" }) Make(n, info.transform).AddComponent<TextMeshPro>();
		Ui<TextMeshProUGUI>("hp", info.transform);
		foreach (string n in new[] { "element", "arrow_down", "arrow_up", "special" }) Make(n, info.transform).AddComponent<SpriteRenderer>();

		GameObject grid = Make("Hand", ui.transform);
		GridLayout handGrid = grid.AddComponent<GridLayout>();
		handGrid.maxItems = GameManager.cardsNumber;

		GameObject gmObject = Make("GameManager");
		// Kept inactive until every field below is set, so the Awake and OnEnable of GameManager,
		// or of its tutorial subclass, run only at the end.
		gmObject.SetActive(false);
		GameManager gm = tutorial ? gmObject.AddComponent<GameManagerTutorialNew>() : gmObject.AddComponent<GameManager>();
		gm.leftSummonerGUI = leftHud;
		gm.rightSummonerGUI = rightHud;
		gm.summLeftPos = Make("SummLeftPos").transform;
		// The summoners stand 4.5 units to either side of the origin on x.
		gm.summLeftPos.position = new Vector3(-4.5f, 0, 0);
		gm.summRightPos = Make("SummRightPos").transform;
		gm.summRightPos.position = new Vector3(4.5f, 0, 0);
		gm.summonerHealtBar = bar;
		gm.summonerLeftName = Ui<TextMeshProUGUI>("LeftName", ui.transform);
		gm.summonerRightName = Ui<TextMeshProUGUI>("RightName", ui.transform);
		gm.summonerSpecialButton = Ui<Button>("SummonerSpecial", ui.transform);
		gm.leftSummonerAvatar = Ui<Image>("LeftAvatar", ui.transform);
		gm.rightSummonerAvatar = Ui<Image>("RightAvatar", ui.transform);
		gm.infoCanvasPrefab = gui;
		// The unit's handle that a finger takes it by.
		gm.grabberPrefab = Make("Grabber", prefabs);
		gm.grabberPrefab.AddComponent<RectTransform>();
		gm.draggerPrefab = Template("Dragger");
		// The Raven's staff (RavenIntegration): it follows its unit, and on a move plays its steps and is made anew.
		gm.staffPrefab = Make("Staff", prefabs);
		gm.staffPrefab.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Controllers/Raven_Staff");
		gm.staffPrefab.AddComponent<RavenStaffController>();
		gm.fontanella = Template("Fontanella");
		gm.cardScale = Vector3.one;
		gm.startMana = 3;
		// Passing the hand's grid makes the left deck the player's; the right deck gets null and
		// builds its own grid.
		gm.leftDeck = Deck("LeftDeck", handGrid, tutorial);
		gm.rightDeck = Deck("RightDeck", null, tutorial);
		gm.rightDeck.ondateRimanenti = Ui<TextMeshProUGUI>("Waves", ui.transform);
		if (tutorial) tutorialAI.deck = gm.rightDeck.slotManager;
		// The result screen's exit (the tutorial's own goes to the summoner selection).
		if (!tutorial)
			foreach (GameObject panel in new[] { end.winPanel, end.losePanel })
				Ui<Button>("Exit", panel.transform).onClick.AddListener(gm.ExitGame);
		// Activation runs the GameManager's held-back Awake and OnEnable with every field in
		// place.
		gmObject.SetActive(true);
		return gm;
	}

	static MatchDeckManager Deck(string name, GridLayout grid, bool tutorial)
	{
		GameObject go = Make(name);
		// The side follows from the grid argument: a grid means LEFT, null means RIGHT.
		Side side = grid != null ? Side.LEFT : Side.RIGHT;
		// The opponent's cards are not shown: its deck lays them out in a grid of its own (a used special sorts it).
		if (grid == null) grid = Make("Grid", go.transform).AddComponent<GridLayout>();
		SlotsManager slots = go.AddComponent<SlotsManager>();
		slots.grid = grid;
		// SlotsManager and the deck share one object. The tutorial swaps in
		// MatchDeckManagerTutorialNew, and the variable keeps the MatchDeckManager type.
		MatchDeckManager deck = tutorial ? go.AddComponent<MatchDeckManagerTutorialNew>() : go.AddComponent<MatchDeckManager>();
		deck.slotManager = slots;
		deck.side = side;
		deck.card = Resources.Load<GameObject>("Cards/HandCard");
		deck.magicCard = Resources.Load<GameObject>("Cards/MagicCard");
		return deck;
	}
}
