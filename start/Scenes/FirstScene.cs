using UnityEngine;
using UnityEngine.UI;

// The host's part for the first scene (Intro_Scene): the Initializer, then the intro with its loading text,
// tap-to-play, progress bar and offline menu (hidden; its three buttons call the intro's methods).
public static class FirstScene
{
	public static IntroSceneController Build()
	{
		Initializer initializer = MatchScene.Make("Initializer").AddComponent<Initializer>();

		Transform canvas = MatchScene.Make("IntroCanvas").AddComponent<Canvas>().transform;
		GameObject go = MatchScene.Make("IntroSceneController");
		go.SetActive(false);
		IntroSceneController intro = go.AddComponent<IntroSceneController>();
		intro.LoadingText = MatchScene.Ui<TMPro.TextMeshProUGUI>("LoadingText", canvas).gameObject;
		intro.TapToPlay = MatchScene.Make("TapToPlay", canvas);
		intro.progressBar = MatchScene.Ui<Image>("ProgressBar", canvas);
		intro.progressBar.fillAmount = 0;
		intro.OfflineMenu = MatchScene.Make("OfflineMenu", canvas);
		intro.OfflineMenu.SetActive(false);
		MatchScene.Ui<Button>("GoOfflineGame", intro.OfflineMenu.transform).onClick.AddListener(intro.GoOfflineGame);
		MatchScene.Ui<Button>("ReloadGame", intro.OfflineMenu.transform).onClick.AddListener(intro.ReloadGame);
		MatchScene.Ui<Button>("GoToTutorial", intro.OfflineMenu.transform).onClick.AddListener(intro.GoToTutorial);
		initializer.introScene = intro;
		go.SetActive(true);
		return intro;
	}
}
