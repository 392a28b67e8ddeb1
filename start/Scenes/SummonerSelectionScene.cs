using UnityEngine;
using UnityEngine.UI;

// The host's part for SummonerSelection_Scene: a tile per summoner, named "Summoner_<id>" as SummonerSelection
// splits them, each with its animated model, and the select button, hidden until a summoner is chosen.
public static class SummonerSelectionScene
{
	public static void Build()
	{
		Transform ui = MatchScene.Make("Canvas").AddComponent<Canvas>().transform;
		GameObject go = MatchScene.Make("SummonerSelection");
		go.SetActive(false);
		SummonerSelection selection = go.AddComponent<SummonerSelection>();
		selection.summoners = new System.Collections.Generic.List<GameObject>();
		selection.summoners3d = new System.Collections.Generic.List<Animator>();
		foreach (SummonerElement summoner in DeckManager.Instance.GetAllSummoners())
		{
			GameObject tile = MatchScene.Ui<Button>("Summoner_" + summoner.idSummoner, ui).gameObject;
			tile.AddComponent<Image>();
			MatchScene.Ui<TMPro.TextMeshProUGUI>("Name", tile.transform).text = summoner.nomeSummoner;
			tile.GetComponent<Button>().onClick.AddListener(() => selection.SelectSummoner(tile));
			Animator model = Object.Instantiate(summoner.prefab[0]).GetComponent<Animator>();
			model.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Summoner/" + summoner.nomeSummoner + "_OverrideController");
			selection.summoners.Add(tile);
			selection.summoners3d.Add(model);
		}
		selection.button = MatchScene.Ui<Button>("Select", ui).gameObject;
		selection.button.GetComponent<Button>().onClick.AddListener(selection.SelectPressed);
		go.SetActive(true);
	}
}
