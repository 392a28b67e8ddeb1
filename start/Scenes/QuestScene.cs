using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part for the quests. In Home_Scene (quest matches exit there, where QuestGuiController and QuestRewardScript
// read their drop) the story map: the chapter's nodes (MapDot, named as its gizmo names them; the side quest is a
// MapDotReplay), the quest panel (QuestPanelController) with its match boxes, and the quest reward. QuestSetter_Scene:
// the quest editor (QuestSetterController, its menu and panels), a designer's screen that nothing in the game opens (the start
// plays it with --scene).
public static class QuestScene
{
	public const string editorScene = "QuestSetter_Scene";

	// Home's quest objects under its canvas, built while the canvas is off; info is Home's top bar.
	public static void Home(Transform ui, UserInfoPanelGUI info)
	{
		MatchScene.Make("QuestGui", ui).AddComponent<QuestGuiController>().userInfoPanel = info;
		Transform prefabs = MatchScene.Template("QuestPrefabs").transform;

		ScrollRect map = MatchScene.Ui<ScrollRect>("Map", ui);
		map.content = MatchScene.Make("Content", map.transform).AddComponent<RectTransform>();
		StoryModeChapterManager chapter = MatchScene.Make("Chapter", map.transform).AddComponent<StoryModeChapterManager>();
		chapter.chapter = chapter.gameObject.AddComponent<TextMeshProUGUI>();
		GameObject graphic = MatchScene.Make("Dot", prefabs);
		Wiring.Fill(graphic.AddComponent<StoryModePallinoPrefab>());
		MapDot first = Dot<MapDot>(map.content, 1, null, graphic);
		MapDot father = Dot<MapDot>(map.content, 2, first, graphic);
		Dot<MapDotReplay>(map.content, 1001, first, graphic);
		// The boss fights' quests follow quest 2 in a line.
		for (int idQuest = 3; idQuest <= 7; idQuest++)
			father = Dot<MapDot>(map.content, idQuest, father, graphic);

		QuestPanelController quests = MatchScene.Make("QuestPanel", ui).AddComponent<QuestPanelController>();
		quests.panel = MatchScene.Make("Panel", quests.transform);
		Transform p = quests.panel.transform;
		quests.boxContainer = MatchScene.Make("Matches", p).transform;
		quests.buttonPlay = Wiring.Button("Play", p, quests.ButtonPlayPressed).gameObject;
		Wiring.Button("Close", p, quests.ButtonClosePressed);
		quests.textTimer = MatchScene.Ui<TextMeshProUGUI>("Timer", p);
		quests.chestAward = MatchScene.Make("Chest", p).AddComponent<ChestAnimatePrefab>();
		quests.textRuneAward = MatchScene.Ui<TextMeshProUGUI>("Runes", p);
		QuestBoxMatchPrefab box = MatchScene.Make("Match", prefabs).AddComponent<QuestBoxMatchPrefab>();
		// The star sits in a frame that the next match's box hides.
		box.statusCompletedStar = MatchScene.Make("Star", MatchScene.Make("StarFrame", box.transform).transform);
		quests.boxPrefab = Wiring.Fill(box);

		QuestRewardScript reward = MatchScene.Make("QuestReward", ui).AddComponent<QuestRewardScript>();
		reward.winPanel = MatchScene.Make("Win", reward.transform);
		reward.softMoneyPanel = MatchScene.Make("SoftMoney", reward.winPanel.transform);
		reward.droppedSoftText = MatchScene.Ui<TextMeshProUGUI>("Dropped", reward.softMoneyPanel.transform);
		reward.hardMoneyPanel = MatchScene.Make("HardMoney", reward.winPanel.transform);
		reward.droppedHardText = MatchScene.Ui<TextMeshProUGUI>("Dropped", reward.hardMoneyPanel.transform);
		reward.winPanel.SetActive(false);
	}

	// A node: a button whose own image the graphic replaces.
	static T Dot<T>(Transform map, int idQuest, MapDot father, GameObject graphic) where T : MapDot
	{
		GameObject go = MatchScene.Make((idQuest > 1000 ? "side quest " : "quest ") + idQuest, map);
		go.AddComponent<Image>();
		go.AddComponent<Button>();
		T dot = go.AddComponent<T>();
		dot.idQuest = idQuest;
		dot.father = father;
		dot.dotGraphicPrefab = graphic;
		return dot;
	}

	// The quest editor: its menu (the lists, the checks) and a panel for each list and each editor, with its Back; each
	// list's Modify opens the element picked in its dropdown. The editors' rows and cells come from the prefabs.
	public static void Build()
	{
		MatchScene.Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		Transform ui = MatchScene.Make("Canvas").AddComponent<Canvas>().transform;
		ui.gameObject.SetActive(false);
		Transform prefabs = MatchScene.Template("EditorPrefabs").transform;
		GameObject cell = MatchScene.Ui<Toggle>("Cell", prefabs).gameObject;
		QuestEditorPedinaOrde ordeRow = MatchScene.Make("OrdeRow", prefabs).AddComponent<QuestEditorPedinaOrde>();
		ordeRow.wallTogglePrefab = cell;
		GameObject normalRow = Wiring.Fill(MatchScene.Make("NormalRow", prefabs).AddComponent<QuestEditorPedinaNormal>()).gameObject;
		GameObject matchBox = MatchScene.Ui<Text>("MatchBox", prefabs).gameObject;
		Wiring.Fill(ordeRow);

		QuestSetterController editor = MatchScene.Make("QuestSetter", ui).AddComponent<QuestSetterController>();
		editor.menu = MatchScene.Make("Menu", ui);
		Transform m = editor.menu.transform;
		Wiring.Button("Matches", m, editor.GoToMatchSelection);
		Wiring.Button("Quests", m, editor.GoToQuestSelection);
		Wiring.Button("BossFights", m, editor.GoToBossFightSelection);
		Wiring.Button("CheckIntegrity", m, editor.CheckIntegrity);
		Wiring.Button("CheckStrings", m, editor.CheckStringIntegrity);

		editor.getQuestMatchGenerator = Panel<GetQuestMatchSetterGenerator>("MatchList", ui, editor, null);
		Wiring.Button("Modify", editor.getQuestMatchGenerator.transform, editor.getQuestMatchGenerator.ModifyPressed);
		Wiring.Button("New", editor.getQuestMatchGenerator.transform, editor.CrateNewQuestMatch);
		editor.createNewMatch = Panel<ElementQuestNewMatchGenerator>("NewMatch", ui, editor, null);
		Wiring.Button("Go", editor.createNewMatch.transform, editor.createNewMatch.GoButtonPressed);
		editor.createQuestMatchGeneratorElement = Panel<ElementQuestMatchSetterGenerator>("ElementMatch", ui, editor, p => { p.wallTogglePrefab = p.togglePrefab = cell; });
		editor.createQuestMatchGeneratorOrde = Panel<ElementQuestMatchSetterOrdeGenerator>("OrdeMatch", ui, editor, p => { p.wallTogglePrefab = cell; p.DeckPedinaPrefab = ordeRow.gameObject; });
		editor.createQuestMatchGeneratorNormal = Panel<ElementQuestMatchSetterNormalGenerator>("NormalMatch", ui, editor, p => { p.wallTogglePrefab = cell; p.DeckPedinaPrefab = normalRow; });
		editor.getQuestGenerator = Panel<GetQuestSetterGenerator>("QuestList", ui, editor, null);
		Wiring.Button("Modify", editor.getQuestGenerator.transform, editor.getQuestGenerator.ModifyPressed);
		Wiring.Button("New", editor.getQuestGenerator.transform, editor.CreateNewQuest);
		editor.createQuestGenerator = Panel<ElementQuestSetterGenerator>("Quest", ui, editor, p => p.matchBoxPrefab = matchBox);
		editor.getBossfightGenerator = Panel<GetBossFightGenerator>("BossFightList", ui, editor, null);
		Wiring.Button("Modify", editor.getBossfightGenerator.transform, editor.getBossfightGenerator.ModifyPressed);
		Wiring.Button("New", editor.getBossfightGenerator.transform, editor.CreateNewBossFight);
		editor.createBossfightGenerator = Panel<ElementBossfightSetterGenerator>("BossFight", ui, editor, null);
		// A dropdown shows its choice in its Label.
		foreach (Dropdown d in ui.GetComponentsInChildren<Dropdown>(true).Concat(prefabs.GetComponentsInChildren<Dropdown>(true)))
			d.captionText = MatchScene.Ui<Text>("Label", d.transform);
		ui.gameObject.SetActive(true);
	}

	static T Panel<T>(string name, Transform ui, QuestSetterController editor, System.Action<T> prefabs) where T : Component
	{
		T panel = MatchScene.Make(name, ui).AddComponent<T>();
		if (prefabs != null) prefabs(panel);
		Wiring.Fill(panel);
		Wiring.Button("Back", panel.transform, editor.BackToMenu);
		return panel;
	}
}
