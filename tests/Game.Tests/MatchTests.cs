using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MatchTests : GameTest
{
	GameManager gm { get { return GameManager.Instance; } }

	// The persistent managers as the first scene leaves them, a saved summoner and a finished
	// training, then Home's training button.
	void StartTrainingFromHome()
	{
		PlayerPrefs.SetString("summoner_info", new StoredSummonerInfo { id = 1, xp = 0, nome = "Tester" }.ToJSON());
		PlayerPrefs.SetString("training_info", "{\"cm\":0,\"end\":true}");
		GameObject managers = new GameObject("Managers");
		foreach (System.Type t in new[] { typeof(SaveManager), typeof(ScenesManager), typeof(CSVReader), typeof(EconomyManager), typeof(GameUtility),
			typeof(DeckManager), typeof(MatchManager), typeof(PvpManager), typeof(NotificationManager), typeof(AnalyticsManager), typeof(AudioManager),
			typeof(QualityManager), typeof(Network_MatchMaking) })
			new GameObject(t.Name).AddComponent(t);
		SceneManager.sceneLoaded += OnSceneLoaded;
		EngineLoop.Run(2);
		ButtonMapTraining training = new GameObject("ButtonTraining").AddComponent<ButtonMapTraining>();
		training.ButtonTrainingcampPressed();
		Assert.True(EngineLoop.RunUntil(() => gm != null && gm.leftSS != null && gm.faseCorrente == Fase.posizionamentoSx
			&& gm.leftSS.deck.slotManager.GetCartePedina().Count > 0, 600), "the match did not reach the player's placement");
	}

	static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == MatchManager.matchScene) MatchScene.Build();
	}

	public override void Dispose()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		base.Dispose();
	}

	// The player's drag of a hand card onto a free starter cell, as the pointer delivers it.
	bool DropCard(CardPedina card)
	{
		WayPointScript cell = BoardManager.Instance.getStarter(Side.LEFT).FirstOrDefault(w => w != null && !w.checkCharacter());
		if (cell == null) return false;
		CardPositioning drag = card.GetComponent<CardPositioning>();
		if (drag == null) return false;
		card.gameObject.SendMessage("OnMouseDown");
		drag.Collision(cell.GetComponent<Collider>());
		card.gameObject.SendMessage("OnMouseUp");
		EngineLoop.Run(1);
		return cell.checkCharacter();
	}

	[Fact]
	public void TrainingMatchFromHomePlaysToItsResult()
	{
		StartTrainingFromHome();
		int turns = 0;
		bool ended = EngineLoop.RunUntil(() =>
		{
			if (gm.gameEnded) return true;
			if (gm.faseCorrente == Fase.posizionamentoSx && FaseButton.Instance.button.interactable && !gm.usingSpecials && !ManagerUI.Instance.touchBlocked)
			{
				foreach (CardPedina c in gm.leftSS.deck.slotManager.GetCartePedina())
					if (c.pc == null && c.info.manaCost <= gm.leftSS.GetMana()) DropCard(c);
				turns++;
				FaseButton.Instance.button.onClick.Invoke();
			}
			return gm.gameEnded;
		}, 30 * 60 * 20);
		Assert.True(ended, "no result after " + turns + " turns");
		System.Console.WriteLine("RESULT win=" + MatchManager.Instance.GetMatchInfo().win + " turns=" + turns + " frames=" + Time.frameCount + " hp " + gm.leftSS.GetCurrentHp() + "/" + gm.rightSS.GetCurrentHp());
		Drop drop = MatchManager.Instance.GetMatchInfo();
		Assert.NotEqual(0, drop.win);
		Assert.True(drop.training);
		SummonerScript loser = drop.win == 1 ? gm.rightSS : gm.leftSS;
		Assert.Equal(0, loser.GetCurrentHp());
		Assert.Equal(0, EngineLoop.errorCount);
	}
}
