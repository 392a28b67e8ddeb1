/*
 * Heals the caster's side in one burst: each unit its summoner has on the field and the summoner
 * itself are healed by the same amount before the cooldown starts. Availability, a score of 3 per
 * healable unit, and the highlight and target lists all walk the same summoner's field units.
 */
using UnityEngine;
using System.Collections.Generic;

public class CureBlast : UnitSpecialAbility {
	public override void ApplySpecialAction(PedinaCommon mySelf)
	{

		// Rounded to nearest by the added 0.5: HP 30 at 0.25 gives 7.5, then 8.
		int qt = (int)(mySelf.currentAttributes[PedinaAttribute.HP] * pedina.info.parametriSuperTecnica[0] + .5f);
		foreach(PedinaCommon pc in mySelf.summoner.GetPedineInCampo())
		{
			pc.beHealed(qt);
		}

		mySelf.summoner.BeHealed (qt);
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
		
		// True even with no healable unit, as long as the summoner is below maxHp.
		if (pedina.summoner.GetCurrentHp () < pedina.summoner.maxHp)
		{
			return true;
		}
		return false;
	}

	public override List<SpecialFilterPair> GetSpecialFilterInfo (PedinaCommon mySelf)
	{
		List<SpecialFilterPair> retList = new List<SpecialFilterPair> ();
		foreach(PedinaCommon pc in mySelf.summoner.GetPedineInCampo())
		{
			retList.Add (new SpecialFilterPair (pc.GetCurrentWP (), FilterTypes.Heal, 0, Side.LEFT));
		}
		retList.Add (new SpecialFilterPair (null, FilterTypes.Heal, 0, mySelf.side));
		return retList;
	}

	public override int GetSpecialScore ()
	{
		int qnt = 0;
		foreach(PedinaCommon pc in pedina.summoner.GetPedineInCampo())
		{
			if (pc.CanBeHealed ())
			{
				qnt += 3;
			}
		}
		return qnt;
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
}
