using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part for Home_Scene: the top bar (HomeGuiController.userInfoPanel), the arena, the training widget
// and the training camp.
public static class HomeScene
{
	public static void Build()
	{
		Transform ui = MatchScene.Make("Canvas").AddComponent<Canvas>().transform;
		GameObject bar = MatchScene.Make("UserInfoPanel", ui);
		bar.SetActive(false);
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

		GameObject go = MatchScene.Make("HomeGuiController");
		go.SetActive(false);
		HomeGuiController home = go.AddComponent<HomeGuiController>();
		home.userInfoPanel = info;
		home.textArena = MatchScene.Ui<TextMeshProUGUI>("Arena", ui);

		GameObject widget = MatchScene.Make("TrainingWidget", ui);
		widget.SetActive(false);
		ButtonHomeTraining training = widget.AddComponent<ButtonHomeTraining>();
		training.completedBar = MatchScene.Ui<Image>("Bar", widget.transform);
		training.TextCompletedStep = MatchScene.Ui<TextMeshProUGUI>("Step", widget.transform);
		widget.AddComponent<Button>().onClick.AddListener(training.ButtonTrainingPressed);

		ButtonMapTraining camp = MatchScene.Ui<Button>("TrainingCamp", ui).gameObject.AddComponent<ButtonMapTraining>();
		camp.icon = MatchScene.Ui<Image>("Icon", camp.transform);
		camp.GetComponent<Button>().onClick.AddListener(camp.ButtonTrainingcampPressed);

		StoreScene.Home(ui, info);
		bar.SetActive(true);
		go.SetActive(true);
		widget.SetActive(true);
	}
}
