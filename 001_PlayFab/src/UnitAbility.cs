/*
 * Base class for unit abilities: every hook does nothing and the bool ones return false, so a
 * subclass overrides only the moments it reacts to, as Blast does with ApplyOnAttack. The owning
 * unit is held in pedina, which setPedina sets and which is hidden from the Inspector.
 */
using UnityEngine;

public class UnitAbility : AbilityCommon {

	[HideInInspector]
	public PedinaCommon pedina;

	public void setPedina(PedinaCommon pedina)
	{
		this.pedina = pedina;
	}

	public virtual bool ApplyOnDeath(PedinaCommon mySelf, PedinaCommon himSelf)
	{
		return false;
	}

	public virtual bool ApplyOnAttack(PedinaCommon mySelf, PedinaCommon himSelf)
	{
		return false;
	}

	public virtual bool ApplyAfterAttack(PedinaCommon mySelf, PedinaCommon himSelf)
	{
		return false;
	}
	
	public virtual bool OnHitCalculation(PedinaCommon mySelf, PedinaCommon himSelf)
	{
		return false;
	}
	
	public virtual bool ApplyAfterHit(PedinaCommon mySelf, PedinaCommon himSelf)
	{
		return false;
	}
	
	public virtual bool ApplyOnDrop(PedinaCommon mySelf, bool b = true)
	{
		return false;
	}  
	
	public virtual bool ApplyEachTurn(PedinaCommon mySelf)
	{
		return false;
	}

	public virtual bool UpgradeAbility()
	{
		return false;
	}

	public virtual void DowngradeAbility()
	{
	}

	public virtual bool ApplyStartTurn(PedinaCommon mySelf)
	{
		return false;
	}

	public virtual bool ApplyEndTurn(PedinaCommon mySelf)
	{
		return false;
	}
}
