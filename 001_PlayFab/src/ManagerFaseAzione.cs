using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Action phases: the units of one side act one after the other in the order they were placed.
/// Each unit starts with StartTurn and the next one waits until it reports pedinaActionCompleted.
/// When all have acted the side's turn closes (buffs, debuffs, states and cooldowns of its units
/// tick, its summoner's poison ticks) and the match moves to the next phase.
/// </summary>
public class ManagerFaseAzione : MonoBehaviour
{
	public static ManagerFaseAzione Instance;

	// Pause between two units, so each action can be followed.
	public float pausaTraPedine = 0.3f;

	PedinaCommon pedinaInAzione;
	bool azioneCompletata;
	// Grows with every phase started; a phase that was replaced stops at its next step.
	int faseId;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void BeginSx()
	{
		Begin(GameManager.Instance.leftSS);
	}

	public void BeginDx()
	{
		Begin(GameManager.Instance.rightSS);
	}

	void Begin(SummonerScript summoner)
	{
		StopAllCoroutines();
		pedinaInAzione = null;
		faseId++;
		StartCoroutine(Azione_CR(summoner, faseId));
	}

	IEnumerator Azione_CR(SummonerScript summoner, int id)
	{
		List<PedinaCommon> pedine = summoner.GetPedineInCampo();
		foreach (PedinaCommon pc in pedine)
		{
			if (GameManager.Instance.gameEnded)
				yield break;
			// Units killed earlier in this phase do not act.
			if (!IsAlive(pc, summoner))
				continue;

			pedinaInAzione = pc;
			azioneCompletata = false;
			pc.StartTurn();
			if (id != faseId)
				yield break;

			// A unit that dies while acting ends its wait too.
			while (!azioneCompletata && IsAlive(pc, summoner))
				yield return null;

			pedinaInAzione = null;
			if (pc != null && pc.myslot != null)
				pc.myslot.PedinaInActionGlow(false);

			yield return new WaitForSeconds(pausaTraPedine);
		}

		// The side's turn closes.
		foreach (PedinaCommon pc in summoner.GetPedineInCampo())
		{
			if (IsAlive(pc, summoner))
				pc.BuffDebuffCheck();
		}
		summoner.StateCheck();

		// The poison may have ended the match, or a new phase replaced this one.
		if (id != faseId || GameManager.Instance.gameEnded)
			yield break;

		GameManager.Instance.next();
	}

	/// <summary>
	/// Only the unit now acting can end its action, and only once: reports from other units (a
	/// unit of either side dying) and repeated reports are ignored.
	/// </summary>
	public void pedinaActionCompleted(PedinaCommon pc)
	{
		if (pc == null || pc != pedinaInAzione || azioneCompletata)
			return;

		azioneCompletata = true;
	}

	bool IsAlive(PedinaCommon pc, SummonerScript summoner)
	{
		if (pc == null || !summoner.GetPedineInCampo().Contains(pc))
			return false;
		if (pc.currentAttributes != null && pc.currentAttributes.ContainsKey(PedinaAttribute.CURRENT_HP) && pc.currentAttributes[PedinaAttribute.CURRENT_HP] <= 0)
			return false;
		return true;
	}
}
