using UnityEngine;

/// <summary>
/// A card of a match deck (base of CardPedina and MagicCard). It lives in the deck pile until it is
/// drawn; then it sits in a hand (slotManager). With onGUI false it has no visuals: the opponent's
/// cards work the same way but are never shown.
/// </summary>
public class Card : MonoBehaviour
{
	// Prefab of the visible face; a copy becomes cardGUI when the card is shown.
	public CardAtom cardPrefab;

	[HideInInspector]
	public CardAtom cardGUI;
	[HideInInspector]
	public bool onGUI;
	[HideInInspector]
	public SummonerScript summoner;
	[HideInInspector]
	public SlotsManager slotManager;

	// True while the card plays its own tween: the hand layout leaves it where it is.
	[HideInInspector]
	public bool animationInAction;

	/// <summary>
	/// Unit cards take the unit they summon.
	/// </summary>
	public virtual void Initialize(PedinaInfo pi, SummonerScript ss, bool onGUI)
	{
		summoner = ss;
		this.onGUI = onGUI;
	}

	/// <summary>
	/// Magic cards take an element and a level.
	/// </summary>
	public virtual void Initialize(SummonerScript ss, Element el, int level, bool onGUI)
	{
		summoner = ss;
		this.onGUI = onGUI;
	}

	/// <summary>
	/// Called when the unit of this card reaches the board: from then on it no longer glows as a
	/// card to drop.
	/// </summary>
	public virtual void AssignSpecial(PedinaCommon pc)
	{
		GlowOff();
	}

	/// <summary>
	/// Refreshes both glows: "can be dropped" before the unit is placed, "special ready" after.
	/// </summary>
	public virtual void Checks()
	{
		if (!onGUI)
			return;

		CanDropGlowCheck();
		SpecialActionAvailableGlowCheck();
	}

	/// <summary>
	/// A card without a unit has no cooldown to show, only its glow to refresh.
	/// </summary>
	public virtual void UpdateSpecialCoolDown()
	{
		Checks();
	}

	/// <summary>
	/// Coloured during its owner's placement phase while nothing is dragged, grey otherwise.
	/// </summary>
	public virtual void CanDropGlowCheck()
	{
		if (!onGUI || cardGUI == null)
			return;

		if (IsOwnPlacementPhase() && GameManager.Instance.dragging == null)
			cardGUI.Colored();
		else
			cardGUI.BlackAndWhite();
	}

	/// <summary>
	/// Red while the card's unit is acting.
	/// </summary>
	public virtual void PedinaInActionGlow(bool on)
	{
		if (on)
			Glow(Color.red);
		else
			GlowOff();
	}

	/// <summary>
	/// Only unit cards have a special on the board; any other card has nothing to light here.
	/// </summary>
	public virtual void SpecialActionAvailableGlowCheck()
	{
	}

	public virtual void Glow(Color color)
	{
		if (!onGUI || cardGUI == null)
			return;

		cardGUI.TurnOnGlow(color);
	}

	public virtual void GlowOff()
	{
		if (!onGUI || cardGUI == null)
			return;

		cardGUI.TurnOffGlow();
	}

	/// <summary>
	/// After a special the card stops glowing until the next check.
	/// </summary>
	public virtual void SpecialUsed()
	{
		GlowOff();
	}

	/// <summary>
	/// Takes the card out of the match.
	/// </summary>
	public virtual void RemoveCard()
	{
		DestroyMySelf();
	}

	/// <summary>
	/// Frees the hand slot before the object goes away.
	/// </summary>
	public virtual void DestroyMySelf()
	{
		if (slotManager != null)
			slotManager.FreeSlot(this);

		Destroy(gameObject);
	}

	protected bool IsOwnPlacementPhase()
	{
		if (GameManager.Instance == null || summoner == null)
			return false;

		if (summoner.side == Side.LEFT)
			return GameManager.Instance.faseCorrente == Fase.posizionamentoSx;
		return GameManager.Instance.faseCorrente == Fase.posizionamentoDx;
	}
}
