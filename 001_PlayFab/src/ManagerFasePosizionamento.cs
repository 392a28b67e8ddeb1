using UnityEngine;

/// <summary>
/// Placement phases: the draws of each side and the opening and closing of the player's play
/// (pass button, sliding own units in their row, start cells, card glows). The draws run here, so
/// the end of the match (StopAllCoroutines) stops them.
/// </summary>
public class ManagerFasePosizionamento : MonoBehaviour
{
	public static ManagerFasePosizionamento Instance;

	// True from the opening draw until the first turn draw: the opening hand leaves the pass button
	// as the match set it up (the tutorial keeps it off until the first unit is placed).
	bool primaPescata;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// First draw of the match, both decks.
	/// </summary>
	public void PescataIniziale()
	{
		primaPescata = true;
		Pesca(GameManager.Instance.leftSS, true);
		Pesca(GameManager.Instance.rightSS, true);
	}

	/// <summary>
	/// The player's placement phase starts with the draw of the turn.
	/// </summary>
	public void BeginSx()
	{
		primaPescata = false;
		Pesca(GameManager.Instance.leftSS, false);
	}

	/// <summary>
	/// The opponent's placement phase starts with the draw of its turn.
	/// </summary>
	public void BeginDx()
	{
		primaPescata = false;
		Pesca(GameManager.Instance.rightSS, false);
	}

	void Pesca(SummonerScript ss, bool primoTurno)
	{
		if (ss == null || ss.deck == null)
			return;

		MatchDeckManager deck = ss.deck;
		StartCoroutine(deck.Estrai_CR(primoTurno ? deck.cartePrimaPescata : deck.cartePerTurno));
	}

	/// <summary>
	/// The player may play: pass button on (not for the opening hand, nor while the tutorial
	/// forbids passing), units on the board can slide in their row, the start cells light up when a
	/// card can be dropped, and the cards refresh their glow. Does nothing outside the player's
	/// placement (a draw that ends after the player passed).
	/// </summary>
	public void posizionaSx()
	{
		GameManager gm = GameManager.Instance;
		if (gm == null || gm.gameEnded || gm.faseCorrente != Fase.posizionamentoSx)
			return;

		if (!primaPescata && !CannotPass())
			FaseButton.Instance.makeActive();

		foreach (PedinaCommon pc in gm.leftSS.GetPedineInCampo())
			EnableDrag(pc, true);

		SlotsManager hand = gm.leftSS.deck.slotManager;
		hand.CardCheck();
		if (hand.HoCarteDraggabili())
			BoardManager.Instance.IlluminaFiltroStartSoft();
	}

	/// <summary>
	/// The opponent plays (the AI, or the other device online): the pass button stays off and the
	/// player's units stay put; the opponent's hand refreshes its checks.
	/// </summary>
	public void posizionaDx()
	{
		GameManager gm = GameManager.Instance;
		if (gm == null || gm.gameEnded)
			return;
		if (gm.faseCorrente != Fase.posizionamentoDx && gm.faseCorrente != Fase.azioneDx)
			return;

		FaseButton.Instance.makeInactive();

		foreach (PedinaCommon pc in gm.leftSS.GetPedineInCampo())
			EnableDrag(pc, false);

		if (gm.rightSS.deck != null)
			gm.rightSS.deck.slotManager.CardCheck();
	}

	/// <summary>
	/// Placement is over: no unit can be dragged any more and the start cells go dark.
	/// </summary>
	public void End()
	{
		GameManager gm = GameManager.Instance;
		if (gm.leftSS != null)
		{
			foreach (PedinaCommon pc in gm.leftSS.GetPedineInCampo())
				EnableDrag(pc, false);
		}
		if (gm.rightSS != null)
		{
			foreach (PedinaCommon pc in gm.rightSS.GetPedineInCampo())
				EnableDrag(pc, false);
		}
		BoardManager.Instance.NascondiFiltroStart();
	}

	void EnableDrag(PedinaCommon pc, bool on)
	{
		if (pc == null || pc.scriptPosizionamento == null)
			return;

		PedinaPosizionamento pp = pc.scriptPosizionamento;
		if (on)
		{
			if (pp.pedina != null && pc.GetCurrentWP() != null)
				pp.enableDrag();
		}
		else
		{
			pp.disableDrag();
			pp.disable();
		}
	}

	bool CannotPass()
	{
		return ManagerUI.Instance != null && ManagerUI.Instance.cannotPass;
	}
}
