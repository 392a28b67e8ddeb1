using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part of the scenes. Unity loads a scene's objects from its scene file; here each scene that a job
// opens has a builder, called when the scene loads. A scene without one loads empty.
public static class Host
{
	// The first scene's intro, as its builder made it.
	public static IntroSceneController intro;
	// The start's --scene: the scene opened where the intro routes, until it has loaded.
	public static string opening;

	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		{ ScenesManager.FIRST_SCENE, () => intro = FirstScene.Build() },
		{ ScenesManager.RESTART_SCENE, () => new GameObject("RestartGame").AddComponent<RestartGame>() },
		{ "Tutorial_Parte_3", TutorialScene.Build },
		{ "SummonerSelection_Scene", SummonerSelectionScene.Build },
		{ "Home_Scene", HomeScene.Build },
		{ "Deck_Scene", DeckScene.Build },
		{ "Store_Scene", StoreScene.Build },
		{ "LogMatch_Scene", MatchLogScene.Build },
		{ "Leaderboard_Scene", LeaderboardScene.Build },
		{ MatchManager.matchScene, MatchScene.Build },
		{ QuestScene.editorScene, QuestScene.Build },
	};

	static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (opening != null && scene.name != opening && scene.name != ScenesManager.FIRST_SCENE) { ScenesManager.Instance.LoadlLevel(opening); return; }
		if (scene.name == opening) opening = null;
		Action build;
		if (builders.TryGetValue(scene.name, out build)) build();
	}

	// The player is launched: the builders wait for their scenes and the first scene loads; scene, if given, is
	// played where the intro routes (a designer's scene played from the editor, with the managers the boot made).
	public static void Boot(string scene = null)
	{
		opening = scene;
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.LoadScene(ScenesManager.FIRST_SCENE);
	}

	// The player quits: every object goes, the managers too; the builders stop listening.
	public static void Quit()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		// Unity writes the prefs when the player quits
		PlayerPrefs.Save();
		// PUN leaves the server when the player quits
		PhotonNetwork.Disconnect();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
		intro = null;
		opening = null;
	}
}
