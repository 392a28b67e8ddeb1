/*
 * Builds the tutorial deck from the tutorial manager's piece lists and deals cards into slots in
 * fixed counts per side. OnStart picks the summoner for this side, instantiates one card per piece
 * and appends it to carte. Estrai_CR then takes cards from the front of carte, assigns them to
 * slots, starts their activation and, after half a second, runs the placement step for the current
 * phase. HideTap hides the tapping hand, removes entryDown from the first slotted card's trigger
 * and shows a tutorial message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MatchDeckManagerTutorial : MatchDeckManager {

	public int carteDaPescare;
	public int carteDaPescareAltriTurni;
	public int carteDaPescarePrimoTurno;
	EventTrigger.Entry entryDown;

	public override void OnStart ()
	{
		if (side == Side.LEFT) {
			slotManager.summoner = GameManager.Instance.leftSS;
		} else {
			slotManager.summoner = GameManager.Instance.rightSS;
		}
		List<PedinaInfo> deck;
		if (side == Side.LEFT) {
			deck = TutorialManager_2.Instance.myPedine;
		} else {
			deck = TutorialManager_2.Instance.enemyPedine;
		}
		foreach (PedinaInfo p in deck) {
			GameObject go = Instantiate (card);
			go.transform.SetParent (this.transform);
			SummonerScript summoner;
			if (side == Side.LEFT) {
				summoner = GameManager.Instance.leftSS;
			} else {
				summoner = GameManager.Instance.rightSS;
			}
			if (go.GetComponent<CardPedina> ()) {
				go.GetComponent<CardPedina> ().Initialize (p, summoner, (this.side == Side.LEFT));	
			}
			carte.Add (go);
		}
		if (side == Side.RIGHT) {
			carteDaPescare = 3;
		}
	}

	public override IEnumerator Estrai_CR (int n)
	{
		// The argument is overwritten, so the left side draws 1 and the right draws 3 before the
		// cap to free slots; with 2 free slots the right draws 2.
		n = 1;
		if (side == Side.RIGHT)
			n = 3;
		int carteEstratteCount = 0;
		List<Transform> carteEstratte = new List<Transform> ();
		if (n > slotManager.slotAvailable ()) {
			n = slotManager.slotAvailable ();
		}
		// Also stops when the deck runs out, so asking for 3 with 1 card left yields 1.
		while (carteEstratteCount < n && carte.Count > 0) {
			if (carte.Count == 0)
				yield break;
			// Always taking index 0 deals cards in the order OnStart added them.
			int first = 0;
			carteEstratte.Add (carte [first].transform);
			carte.Remove (carte [first]);
			carteEstratteCount++;
		}
		slotManager.AssignSlots (carteEstratte);
		StartCoroutine (ActivateCards_CR (carteEstratte));
		yield return new WaitForSeconds (0.5f);
		// Both posizionamentoDx and azioneDx lead to posizionaDx, and other phases trigger no
		// placement.
		if (GameManager.Instance.faseCorrente == Fase.posizionamentoDx || GameManager.Instance.faseCorrente == Fase.azioneDx)
			ManagerFasePosizionamento.Instance.posizionaDx ();
		else if (GameManager.Instance.faseCorrente == Fase.posizionamentoSx)
			ManagerFasePosizionamento.Instance.posizionaSx ();

	}
		
	void HideTap() {
		TutorialManager_2.Instance.manoCheFaTap.SetActive (false);
		// Requires at least one slotted card, since index 0 is read.
		EventTrigger trigger = slotManager.GetCarte () [0].gameObject.GetComponentInChildren<EventTrigger> ();
		trigger.triggers.Remove (entryDown);

		NotificationManager.Instance.ShowTutorialMessage (LanguageManager.Instance.GetTextValue ("TUTORIAL_PARTE_2_MESSAGE_04"), 0.5f, false);
	}

}
