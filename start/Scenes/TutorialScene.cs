using UnityEngine;
using UnityEngine.UI;

// The host's part for Tutorial_Parte_3: the match board with the tutorial's managers (MatchScene), the tutorial
// script with its hints (the hand that drags, the paw, the mana hand, the dark veil, the tap on the special) and
// its buttons: SkipTutorial, and GoToSummonerSelection on the result screen.
public static class TutorialScene
{
	public static void Build()
	{
		MatchScene.Build(true);
		Transform ui = GameObject.Find("Canvas").transform;

		GameObject tap = MatchScene.Template("TapHand");
		tap.AddComponent<SpriteRenderer>();
		MatchScene.Make("TutorialTapManager").AddComponent<TutorialTapManager>().tapPrefab = tap;
		MatchScene.Make("ManoCheDragga").AddComponent<SpriteRenderer>().gameObject.AddComponent<ManoCheDiceDiDraggare>();

		GameObject go = MatchScene.Make("TutorialManager");
		go.SetActive(false);
		TutorialManager_3 tutorial = go.AddComponent<TutorialManager_3>();
		GameObject paw = MatchScene.Template("Zampa");
		paw.AddComponent<SpriteRenderer>();
		tutorial.zampaCheDragga = paw.AddComponent<ZampaCheTiDiceDiDraggare>();
		tutorial.zampaCheDragga.time = 1f;
		tutorial.SX = MatchScene.Template("SX");
		tutorial.manoCheMostrailMana = MatchScene.Template("ManoMana");
		tutorial.nero = MatchScene.Ui<Image>("Nero", ui).gameObject;
		tutorial.nero.SetActive(false);
		tutorial.tapOnSt = MatchScene.Template("TapOnSt");
		go.SetActive(true);

		MatchScene.Ui<Button>("SkipTutorial", ui).onClick.AddListener(tutorial.SkipTutorial);
		MatchScene.Ui<Button>("GoToSummonerSelection", EndGameManger.Instance.winPanel.transform).onClick.AddListener(tutorial.GoToSummonerSelection);
	}
}
