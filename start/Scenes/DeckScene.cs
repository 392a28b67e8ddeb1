using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The host's part for Deck_Scene: the camera and element tints (CardElements) of the 3D units, the top bar with the
// summoner's popup, the boxes of the deck and of the army (DeckViewController, a box named "<name>_<element>" each),
// the unit popup with its evolution popup, and a Home button. Also the parts that other scenes take from here: Home's
// deck button (and a top bar's summoner popup) and the match's unit popup (PopupPedina).
public static class DeckScene
{
	public static void Build()
	{
		Units();
		Transform ui = MatchScene.Make("Canvas").AddComponent<Canvas>().transform;
		TopBar(ui);

		GameObject go = MatchScene.Make("ArmyPopup", ui);
		go.SetActive(false);
		DeckArmateViewController popup = go.AddComponent<DeckArmateViewController>();
		Transform p = go.transform;
		popup.armyName = Text("Name", p);
		popup.armyStars = Stars(p, false).ToArray();
		popup.manaCost = Text("Mana", p);
		popup.elementImage = MatchScene.Ui<Image>("Element", p);
		popup.attackValue = Text("Attack", p);
		popup.defenseValue = Text("Defense", p);
		popup.superPowerDescription = Text("SuperPower", p);
		popup.superPowerPairPrefab = Power();
		popup.superPowerinfoPanel = MatchScene.Make("Powers", p);
		popup.runes = new[] { Rune("Rune", p) };
		popup.cards = Box("Card", p);
		popup.cards.gameObject.SetActive(true);
		popup.armyLevel = Text("Level", p);
		popup.filtroScacchieraImage = MatchScene.Ui<Image>("Board", p);
		popup.filtriScacchiera = new Sprite[4];
		popup.classTitle = Text("ClassTitle", p);
		popup.classDescription = Text("ClassDescription", p);

		popup.panelUpgradeArmy = MatchScene.Make("Upgrade", p);
		Transform u = popup.panelUpgradeArmy.transform;
		popup.evolveBar = MatchScene.Ui<Image>("CardsBar", u);
		popup.evolveValue = Text("Cards", u);
		popup.evolveBarRune = MatchScene.Ui<Image>("RunesBar", u);
		popup.evolveValueRune = Text("Runes", u);
		popup.evolveButton = Button("Evolve", u, popup.EvolveButtonPressed);
		popup.boxNextUp = MatchScene.Make("NextUp", u);
		popup.levelAttackLevelUp = Text("Attack", popup.boxNextUp.transform);
		popup.nextLevelAttackIncrease = Text("AttackPlus", popup.boxNextUp.transform);
		popup.levelDefenseLevelUp = Text("Defense", popup.boxNextUp.transform);
		popup.nextLevelDefenseIncrease = Text("DefensePlus", popup.boxNextUp.transform);

		popup.panelSaleArmy = MatchScene.Make("Sale", p);
		popup.labelCardToSell = Text("Cards", popup.panelSaleArmy.transform);
		popup.labelValueSell = Text("Value", popup.panelSaleArmy.transform);
		popup.sellButton = Button("Sell", popup.panelSaleArmy.transform, popup.ButtonSellPressed);

		popup.removeButton = Button("Remove", p, popup.RemoveButtonPressed).gameObject;
		Button("Close", p, popup.CloseButtonPressed);
		// A tap on the 3D unit
		Button("Character", p, popup.AnimateCharacter);
		popup.popupArmateEvolution = EvolvePopup(ui, popup);

		go = MatchScene.Make("DeckViewController");
		go.SetActive(false);
		DeckViewController deck = go.AddComponent<DeckViewController>();
		deck.deckGrid = MatchScene.Make("Deck", ui).transform;
		deck.armyGrid = MatchScene.Make("Army", ui).transform;
		deck.boxPrefab = Box("Box", null);
		deck.boxPrefab.gameObject.AddComponent<Button>();
		deck.popupArmate = popup;
		go.SetActive(true);

		Button("Home", ui, () => ScenesManager.Instance.LoadlLevelWithAnimation("Home_Scene"));
	}

	// The camera and the element tints (CardElements) of the 3D units: the army's, and the units of Home's and the store's
	// chest reveals.
	internal static void Units()
	{
		MatchScene.Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		MatchScene.Make("CardElements").AddComponent<CardElements>().elementsSaturation = new float[7];
	}

	// The result of an evolution, shown over the unit popup.
	static DeckArmateEvolveViewController EvolvePopup(Transform ui, DeckArmateViewController info)
	{
		GameObject go = MatchScene.Make("EvolvePopup", ui);
		go.SetActive(false);
		DeckArmateEvolveViewController popup = go.AddComponent<DeckArmateEvolveViewController>();
		Transform e = go.transform;
		popup.characterName = Text("Name", e);
		popup.characterLevel = Text("Level", e);
		popup.numOfCards = Text("Cards", e);
		popup.runes = new[] { Rune("Rune", e) };
		popup.gruppoOggetti = MatchScene.Ui<CanvasGroup>("Group", e);
		Transform g = popup.gruppoOggetti.transform;
		popup.attackValue = Text("Attack", g);
		popup.attackValueIncrease = Text("AttackPlus", g);
		popup.defenceValue = Text("Defense", g);
		popup.defenceValueIncrease = Text("DefensePlus", g);
		popup.xpValueIncrease = Text("XpPlus", g);
		popup.imageSummoner = MatchScene.Ui<Image>("Summoner", e);
		popup.levelSummoner = Text("SummonerLevel", e);
		popup.summonerBarXp = MatchScene.Ui<Image>("SummonerXpBar", e);
		popup.summonerXpValue = Text("SummonerXp", e);
		popup.runa = MatchScene.Make("Runa", e);
		popup.carte = MatchScene.Make("Carte", e);
		popup.particles = MatchScene.Make("Particles", e);
		popup.popupArmateInfo = info;
		Button("Close", e, popup.CloseButtonPressed);
		return popup;
	}

	// The summoner's popup of a top bar and its level-up notice, both hidden; a tap on the bar's summoner opens it.
	internal static void SummonerPopup(Transform ui, UserInfoPanelGUI info)
	{
		GameObject go = MatchScene.Make("PopupSummoner", ui);
		go.SetActive(false);
		PopupSummoner popup = go.AddComponent<PopupSummoner>();
		popup.canvasLevelUp = MatchScene.Make("LevelUp", go.transform);
		popup.levelUptextLevel = Text("Level", popup.canvasLevelUp.transform);
		popup.levelUptextHpSummoner = Text("Hp", popup.canvasLevelUp.transform);
		Button("Close", popup.canvasLevelUp.transform, popup.HideLevelUp);
		popup.canvasPopupSummoner = MatchScene.Make("Summoner", go.transform);
		Transform s = popup.canvasPopupSummoner.transform;
		popup.summonerImage = MatchScene.Ui<Image>("Image", s);
		popup.summonerName = Text("Name", s);
		popup.summonerLevel = Text("Level", s);
		popup.summonerHp = Text("Hp", s);
		popup.summonerHpNext = Text("HpNext", s);
		popup.summonerExp = Text("Xp", s);
		popup.summonerExpBar = MatchScene.Ui<Image>("XpBar", s);
		popup.summonerSpecialTitle = Text("SpecialTitle", s);
		popup.summonerSpecialDescription = Text("SpecialDescription", s);
		Button("Change", s, popup.ButtonChageSummonerOnClick);
		Button("Close", s, popup.HidePopupSummoner);
		popup.canvasLevelUp.SetActive(false);
		popup.canvasPopupSummoner.SetActive(false);
		go.SetActive(true);
		info.popupSummoner = popup;
		info.imageSummoner.gameObject.AddComponent<Button>().onClick.AddListener(popup.ShowPopupSummoner);
	}

	// The top bar (UserInfoPanelGUI) with the summoner's popup.
	static void TopBar(Transform ui)
	{
		GameObject bar = MatchScene.Make("UserInfoPanel", ui);
		bar.SetActive(false);
		UserInfoPanelGUI info = bar.AddComponent<UserInfoPanelGUI>();
		info.textSoftMoney = Text("SoftMoney", bar.transform);
		info.textHardMoney = Text("HardMoney", bar.transform);
		info.userImage = MatchScene.Ui<Image>("UserImage", bar.transform);
		info.textUsername = Text("Username", bar.transform);
		info.textTropy = Text("Trophies", bar.transform);
		info.imageSummoner = MatchScene.Ui<Image>("Summoner", bar.transform);
		info.levelSummoner = Text("Level", bar.transform);
		info.summonerXpValue = Text("Xp", bar.transform);
		info.summonerBarXp = MatchScene.Ui<Image>("XpBar", bar.transform);
		SummonerPopup(ui, info);
		bar.SetActive(true);
	}

	// Home's deck button (ButtonMapDeck), with its badge while a unit can evolve.
	internal static void HomeButton(Transform ui)
	{
		GameObject go = MatchScene.Make("Deck", ui);
		go.SetActive(false);
		ButtonMapDeck button = go.AddComponent<ButtonMapDeck>();
		button.notification = Label("Notification", go.transform, "!");
		go.AddComponent<Button>().onClick.AddListener(button.ButtonDeckPressed);
		go.SetActive(true);
	}

	// The match's popup of a unit card, hidden until a tap; it shares the screen with the magic cards' one.
	internal static void UnitPopup(Transform ui)
	{
		MatchScene.Make("PopupCarteMagia", ui).AddComponent<PopupCarteMagia>();
		PopupPedina popup = MatchScene.Make("PopupPedina", ui).AddComponent<PopupPedina>();
		Image background = MatchScene.Ui<Image>("Background", popup.transform);
		background.gameObject.AddComponent<Button>().onClick.AddListener(popup.HidePopup);
		popup.background = background.gameObject;
		popup.popup = MatchScene.Make("Popup", popup.transform);
		Transform p = popup.popup.transform;
		popup.nome = Text("Name", p);
		popup.attack = Text("Attack", p);
		popup.mana = Text("Mana", p);
		popup.hp = Text("Hp", p);
		popup.nomeClasse = Text("Class", p);
		popup.descrizione = Text("ClassDescription", p);
		popup.descrizioneST = Text("SuperPower", p);
		popup.walkNumText = Text("Walk", p);
		popup.attackNumText = Text("AttackRange", p);
		popup.avatar = MatchScene.Ui<Image>("Avatar", p);
		popup.element = MatchScene.Ui<Image>("Element", p);
		popup.superPowerImage = MatchScene.Ui<Image>("SuperPowerImage", p);
		popup.stars = Stars(p, true);
		popup.superPowerPairPrefab = Power();
		popup.superPowerinfoPanel = MatchScene.Make("Powers", p).transform;
		popup.popup.SetActive(false);
		popup.background.SetActive(false);
	}

	// A unit's box (DeckBoxArmyPrefab), hidden; its badges have a label.
	static DeckBoxArmyPrefab Box(string name, Transform parent)
	{
		GameObject go = MatchScene.Make(name, parent);
		go.SetActive(false);
		DeckBoxArmyPrefab box = go.AddComponent<DeckBoxArmyPrefab>();
		box.background = go.AddComponent<Image>();
		box.avatar = MatchScene.Ui<Image>("Avatar", go.transform);
		box.element = MatchScene.Ui<Image>("Element", go.transform);
		box.manaCost = Text("Mana", go.transform);
		box.level = Text("Level", go.transform);
		box.stars = Stars(go.transform, false);
		box.evolutionPanel = MatchScene.Make("Evolution", go.transform);
		box.evolutionBar = MatchScene.Ui<Image>("Bar", box.evolutionPanel.transform);
		box.evolutionValue = Text("Copies", box.evolutionPanel.transform);
		box.evolveReady = Label("EvolveReady", go.transform, "Evolve");
		box.newLabel = Label("New", go.transform, "New");
		return box;
	}

	// The five rarity stars; lit: each with the child that lights.
	static List<GameObject> Stars(Transform parent, bool lit)
	{
		List<GameObject> stars = new List<GameObject>();
		for (int i = 0; i < 5; i++)
		{
			stars.Add(MatchScene.Make("Star" + i, parent));
			if (lit) MatchScene.Make("On", stars[i].transform);
		}
		return stars;
	}

	// A power's icon with its value, the prefab of a unit popup's rows (kept under a hidden parent).
	static GameObject Power()
	{
		GameObject go = MatchScene.Make("Power", MatchScene.Template("Prefabs").transform);
		go.AddComponent<Image>();
		Text("Value", go.transform);
		return go;
	}

	static DeckRuneInfo Rune(string name, Transform parent)
	{
		DeckRuneInfo rune = MatchScene.Make(name, parent).AddComponent<DeckRuneInfo>();
		rune.runeImage = rune.gameObject.AddComponent<Image>();
		rune.runeName = Text("Name", rune.transform);
		rune.runeValue = Text("Value", rune.transform);
		return rune;
	}

	static GameObject Label(string name, Transform parent, string text)
	{
		TextMeshProUGUI label = Text(name, parent);
		label.text = text;
		return label.gameObject;
	}

	static TextMeshProUGUI Text(string name, Transform parent)
	{
		return MatchScene.Ui<TextMeshProUGUI>(name, parent);
	}

	static Button Button(string name, Transform parent, UnityAction call)
	{
		Button button = MatchScene.Ui<Button>(name, parent);
		button.onClick.AddListener(call);
		return button;
	}
}
