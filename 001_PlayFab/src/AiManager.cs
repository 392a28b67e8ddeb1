using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Puts the computer opponent of an offline match on the right side: the boss of a boss fight, the
/// waves of an orde quest, the scripted opponent of a training step, or else the plain AISummoner.
/// </summary>
public class AiManager : MonoBehaviour
{
	public static AiManager Instance;

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Called by GameManager.Init before the summoners start; online the right side is the other
	/// player and no AI is added.
	/// </summary>
	public void OnStart()
	{
		if (GameManager.Instance.onlineMode)
			return;

		// One opponent per match: an earlier one gives way (AISummoner.Awake keeps the first).
		if (AISummoner.Instance != null)
		{
			if (AISummoner.Instance.transform.parent == transform)
				DestroyImmediate(AISummoner.Instance.gameObject);
			else
				DestroyImmediate(AISummoner.Instance);
		}

		Type aiType = ChooseAI(MatchManager.Instance.GetMatchInfo());
		GameObject go = new GameObject(aiType.Name);
		go.transform.SetParent(transform);
		AISummoner ai = (AISummoner)go.AddComponent(aiType);
		ai.deck = GameManager.Instance.rightDeck.slotManager;
		StartCoroutine(StartAI_CR(ai));
	}

	/// <summary>
	/// Started a frame later, once GameManager.Init has run rightSS.OnStart: a boss fields its units
	/// through the right summoner, whose unit list that call creates.
	/// </summary>
	IEnumerator StartAI_CR(AISummoner ai)
	{
		yield return null;
		if (ai != null)
			ai.OnStart();
	}

	Type ChooseAI(Drop drop)
	{
		if (drop is DropBossfightQuest)
		{
			switch (((DropBossfightQuest)drop).bossFightName)
			{
				case DropBossfightQuest.BossFightName.DragoonSquad:
					return typeof(AiBossFightDragoonSquad);
				case DropBossfightQuest.BossFightName.FamiliarLegacy:
					return typeof(AiBossFightFamiliarLegacy);
				case DropBossfightQuest.BossFightName.Golemite:
					return typeof(AIBossFightGolemite);
				case DropBossfightQuest.BossFightName.KingOfGoblin:
					return typeof(AIBossFightKingOfGoblin);
				case DropBossfightQuest.BossFightName.OniChampions:
					return typeof(AiBossFightOniChampions);
				case DropBossfightQuest.BossFightName.PerfectSwamp:
					return typeof(AiBossFightPerfectSwamp);
				case DropBossfightQuest.BossFightName.RavenRitual:
					return typeof(AiBossFightRavenRitual);
			}
		}
		else if (drop is DropOrdeQuest)
		{
			return typeof(AIQuestOrde);
		}
		else if (drop != null && drop.training)
		{
			// The training step (matches done so far): steps 3 and 4 open with the computer's turn.
			switch (MatchManager.Instance.trainingInfo.cm)
			{
				case 1:
					return typeof(AITraining1);
				case 3:
					return typeof(AITraining3);
				case 4:
					return typeof(AITraining4);
			}
		}
		return typeof(AISummoner);
	}
}
