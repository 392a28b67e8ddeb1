/*
 * Drives the AI opponent in a tutorial match by placing pieces for it on fixed board cells rather
 * than choosing them. nextFase starts the DoAction coroutine only during the right-side placement
 * phase. DoAction waits for the tutorial dialog to close and then follows a fixed layout for turns
 * 1 to 3, placing a random card at each listed waypoint. After placing, it hands control back
 * through GameManager.next. Every placement goes through CreatePedina, which builds the piece
 * object and links it back to its card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AITutorialNew : AISummoner {

	int myY, myX;

	public override void nextFase()
	{
		if (activeAndEnable)
		{
			if (GameManager.Instance.faseCorrente == Fase.posizionamentoDx)
			{
				StartCoroutine(DoAction());
			}

		}
		else
		{
			GameManager.Instance.next();
		}
	}

	public override IEnumerator DoAction()
	{
		// Polls once per second until the tutorial dialog is gone, then waits one more second
		// before placing anything.
		while (!TutorialManager_3.Instance.dialogGone) {
			yield return new WaitForSeconds (1f);
		}
		yield return new WaitForSeconds (1f);

		// Turn 1 fills columns 0 to 3 of row 7. Turn 2 uses (3,6) in place of (2,7). Turn 3 places
		// three pieces at (0,7), (0,6) and (3,7). Any later turn goes to the inherited EndTurn.
		if (GameManager.Instance.turnoCorrente == 1) {
			// Fase di Piazzamento
			WayPointScript targetWp = BoardManager.Instance.getWP (new Coordinate (0, 7));
			CardPedina pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			targetWp = BoardManager.Instance.getWP (new Coordinate (1, 7));
			pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			targetWp = BoardManager.Instance.getWP (new Coordinate (2, 7));
			pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			targetWp = BoardManager.Instance.getWP (new Coordinate (3, 7));
			pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			EndTurno ();
		} else if (GameManager.Instance.turnoCorrente == 2) {
			WayPointScript targetWp = BoardManager.Instance.getWP (new Coordinate (0, 7));
			CardPedina pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			targetWp = BoardManager.Instance.getWP (new Coordinate (1, 7));
			pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			targetWp = BoardManager.Instance.getWP (new Coordinate (3, 7));
			pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			targetWp = BoardManager.Instance.getWP (new Coordinate (3, 6));
			pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			EndTurno ();
		} else if (GameManager.Instance.turnoCorrente == 3) {
			WayPointScript targetWp = BoardManager.Instance.getWP (new Coordinate (0, 7));
			CardPedina pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			targetWp = BoardManager.Instance.getWP (new Coordinate (0, 6));
			pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			targetWp = BoardManager.Instance.getWP (new Coordinate (3, 7));
			pedina = GetRandomCard();
			PiazzaPedinaInWp (pedina, targetWp);

			EndTurno ();
		} else {
			EndTurn();
		}
	}

	public void EndTurno()
	{
		GameManager.Instance.next();
	}

	public void PiazzaPedinaInWp(CardPedina pedina, WayPointScript wp)
	{
		CreatePedina (pedina, wp);
	}

	public override bool PiazzaPedina (CardPedina pedina)
	{
		WayPointScript targetWp = GetBestWp();
		CreatePedina (pedina, targetWp);
		return true;
	}

	/// <summary>
	/// Spawns the card's first piece prefab and adds RavenIntegration for RAVEN cards or
	/// PedinaCommon for any other breed. It then initialises the component on the RIGHT side at the
	/// waypoint and stores it in card.pc, so the card refers to its piece.
	/// </summary>
	void CreatePedina(CardPedina card, WayPointScript currentWP){
		GameObject obj = Instantiate (card.info.pedina[0]);
		obj.name = "Pedina_" + card.info.nome + "(Nemica)";
		if (card.info.breed != Breed.RAVEN) {
			obj.AddComponent<PedinaCommon> ();
		} else {
			obj.AddComponent<RavenIntegration> ();
		}
		obj.GetComponent<PedinaCommon>().Initialization (card.info, currentWP, Side.RIGHT, card, false);
		card.pc = obj.GetComponent<PedinaCommon>();
	}
}
