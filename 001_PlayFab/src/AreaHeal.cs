/*
 * Heals the caster's whole side as a special ability: every unit its summoner has on the field and
 * the summoner itself get the same amount, then the cooldown starts. HasTarget is true while any
 * of those units can be healed or the summoner is below maxHp, and the score adds 3 per healable
 * unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreaHeal : UnitSpecialAbility {
	
	public override void ApplySpecialAction(PedinaCommon mySelf)
	{		
		// The amount is the caster's current HP times the first parameter, rounded by adding 0.5
		// and then truncating: HP 45 at 0.3 gives 13.5 + 0.5, so 14.
		int qt = (int)(mySelf.currentAttributes[PedinaAttribute.HP] * pedina.info.parametriSuperTecnica[0] + .5f);
		foreach(PedinaCommon pc in mySelf.summoner.GetPedineInCampo())
		{
			pc.beHealed(qt);
		}
		
		mySelf.summoner.BeHealed(qt);
		startCoolDown ();
	}

	public override bool HasTarget()
	{
		foreach(PedinaCommon pc in pedina.summoner.GetPedineInCampo())
		{
			if (pc.CanBeHealed ())
			{
				return true;
			}
		}

		if (pedina.summoner.GetCurrentHp () < pedina.summoner.maxHp)
		{
			return true;
		}
		return false;
	}

	public override List<SpecialFilterPair> GetSpecialFilterInfo (PedinaCommon mySelf)
	{
		List<SpecialFilterPair> retSFP = new List<SpecialFilterPair> ();
		foreach(PedinaCommon pc in mySelf.summoner.GetPedineInCampo())
		{
			retSFP.Add (new SpecialFilterPair (pc.GetCurrentWP (), FilterTypes.Heal, 0, Side.LEFT));
		}

		retSFP.Add (new SpecialFilterPair (null, FilterTypes.Heal, 0, mySelf.side));
		return retSFP;
	}

	public override List<Vector3> GetTargetTransform ()
	{
		List<Vector3> vectors = new List<Vector3> ();
		foreach(PedinaCommon pc in pedina.summoner.GetPedineInCampo())
		{
			vectors.Add (pc.GetCurrentWP ().transform.position);	
		}
		return vectors;
	}

	public override int GetSpecialScore ()
	{
		int ret = 0;
		foreach(PedinaCommon pc in pedina.summoner.GetPedineInCampo())
		{
			if (pc.CanBeHealed ())
			{
				ret += 3;
			}
		}
		return ret;
	}
}
