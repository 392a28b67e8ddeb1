using UnityEngine;
using UnityEngine.UI;

// The host's part for Tutorial_Parte_3: the match board with the tutorial's managers (MatchScene), the summoners'
// models (Mirai and Mars with their animators), the tutorial
// script with its hints (the hand that drags, the paw, the mana hand, the dark veil, the tap on the special) and
// its buttons: SkipTutorial, and GoToSummonerSelection on the result screen. The hints are tagged "Hint" for show.
public static class TutorialScene
{
	public static void Build()
	{
		GameManagerTutorial gm = (GameManagerTutorial)MatchScene.Build(true);
		// The tutorial starts without mana: its dialogue gives it. Mirai plays against Mars.
		gm.startMana = 0;
		Transform models = MatchScene.Template("SummonerModels").transform;
		gm.defaultSummoner = SummonerModel("Mirai", models);
		gm.defaultEnemySummoner = SummonerModel("Mars", models);
		Transform ui = GameObject.Find("Canvas").transform;

		GameObject tap = Hint(MatchScene.Template("TapHand"));
		tap.AddComponent<SpriteRenderer>();
		MatchScene.Make("TutorialTapManager").AddComponent<TutorialTapManager>().tapPrefab = tap;
		Hint(MatchScene.Make("ManoCheDragga")).AddComponent<SpriteRenderer>().gameObject.AddComponent<ManoCheDiceDiDraggare>();

		GameObject go = MatchScene.Make("TutorialManager");
		go.SetActive(false);
		TutorialManager_3 tutorial = go.AddComponent<TutorialManager_3>();
		GameObject paw = Hint(MatchScene.Template("Zampa"));
		paw.AddComponent<SpriteRenderer>();
		tutorial.zampaCheDragga = paw.AddComponent<ZampaCheTiDiceDiDraggare>();
		tutorial.zampaCheDragga.time = 1f;
		tutorial.SX = Hint(MatchScene.Template("SX"));
		tutorial.manoCheMostrailMana = Hint(MatchScene.Template("ManoMana"));
		tutorial.nero = Hint(MatchScene.Ui<Image>("Nero", ui).gameObject);
		tutorial.nero.SetActive(false);
		tutorial.tapOnSt = Hint(MatchScene.Template("TapOnSt"));
		go.SetActive(true);

		MatchScene.Ui<Button>("SkipTutorial", ui).onClick.AddListener(tutorial.SkipTutorial);
		MatchScene.Ui<Button>("GoToSummonerSelection", EndGameManger.Instance.winPanel.transform).onClick.AddListener(tutorial.GoToSummonerSelection);
	}

	static GameObject SummonerModel(string name, Transform models)
	{
		GameObject model = Object.Instantiate(Resources.Load<GameObject>("Summoners/Model"), models);
		model.name = name;
		model.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Summoner/" + name + "_OverrideController");
		return model;
	}

	static GameObject Hint(GameObject go)
	{
		go.tag = "Hint";
		return go;
	}
}
