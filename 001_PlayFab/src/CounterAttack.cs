/*
 * Special ability that shields only the caster, with SHIELD and a -1 argument, and calls the
 * summoner's GetShield before starting the cooldown; it scores 7 when GetFirstEnemyInLine finds
 * something and the caster has no SHIELD, else 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class CounterAttack : UnitSpecialAbility {
	
	public override void ApplySpecialAction(PedinaCommon mySelf)
	{
		
		mySelf.AddState (State.SHIELD, -1);
		mySelf.summoner.GetShield ();
		startCoolDown ();
	}
	
	public override List<SpecialFilterPair> GetSpecialFilterInfo (PedinaCommon mySelf)
	{
		return new List<SpecialFilterPair> (){ 
			new SpecialFilterPair (mySelf.GetCurrentWP (), FilterTypes.Shield, 0, Side.LEFT),
			new SpecialFilterPair (null, FilterTypes.Shield, 0, mySelf.side)	
		};
	}

	public override bool HasTarget()
	{
		// Unavailable only when both shields are already up; if either is missing the ability can
		// be used.
		if (pedina.currentStates.ContainsKey(State.SHIELD) && pedina.summoner.HasShield())
			return false;


		return true;
	}

	public override int GetSpecialScore ()
	{
		if (BoardManager.Instance.GetFirstEnemyInLine (pedina, false) != null && ! pedina.currentStates.ContainsKey(State.SHIELD))
		{
			return 7;
		}
		return 0;
	}
}
