using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// A unit's special action. It charges one turn at a time (DecreaseCooldown, once per turn from
/// PedinaCommon.BuffDebuffCheck) up to coolDown turns; MissingTime is the charge from 0 to 1, and 1
/// means ready. Using it starts the charge again (startCoolDown). The breed subclasses say what it does.
/// </summary>
public class UnitSpecialAbility : UnitAbility
{
	[HideInInspector]
	public int coolDown;
	public SpecialSymbol specialSymbol;

	int chargedTurns;

	public void startCoolDown()
	{
		chargedTurns = 0;
	}

	public void DecreaseCooldown()
	{
		if (chargedTurns < coolDown)
			chargedTurns++;
	}

	public void RemoveCooldown()
	{
		chargedTurns = coolDown;
	}

	public void MakeActive()
	{
		gameObject.SetActive(true);
		enabled = true;
	}

	public float MissingTime()
	{
		return coolDown <= 0 ? 1 : Mathf.Min(1f, (float)chargedTurns / coolDown);
	}

	public int MissintTurns()
	{
		return Mathf.Max(0, coolDown - chargedTurns);
	}

	public string GetName(Breed breed)
	{
		return LanguageManager.Instance.GetTextValue("SPECIAL_" + breed + "_TITLE");
	}

	public string GetDesc(Breed breed)
	{
		return LanguageManager.Instance.GetTextValue("SPECIAL_" + breed + "_DESC");
	}

	public virtual void ApplySpecialAction(PedinaCommon mySelf)
	{
		startCoolDown();
	}

	public virtual bool HasTarget()
	{
		return true;
	}

	/// <summary>
	/// The cells (and summoner) the special would touch, for the preview; null when it shows none.
	/// </summary>
	public virtual List<SpecialFilterPair> GetSpecialFilterInfo(PedinaCommon mySelf)
	{
		return null;
	}

	public virtual List<Vector3> GetTargetTransform()
	{
		return new List<Vector3>();
	}

	/// <summary>
	/// How much the AI wants to use it now (it uses specials scoring over 7).
	/// </summary>
	public virtual int GetSpecialScore()
	{
		return 0;
	}

	public virtual List<SuperTecnicaInfo> AssignCardInfo()
	{
		return SuperPowerData.GetSuperPowerInfo(pedina.info);
	}
}
