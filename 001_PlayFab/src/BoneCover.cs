/*
 * Special ability that puts a SHIELD state, with -1 as its second argument, on every unit the
 * summoner has on the field, calls the summoner's GetShield, then starts the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoneCover : UnitSpecialAbility {
	
	public override void ApplySpecialAction(PedinaCommon mySelf)
	{
		
		foreach (PedinaCommon pc in mySelf.summoner.GetPedineInCampo()) {
			pc.AddState (State.SHIELD, -1);		
		}
		pedina.summoner.GetShield();
		startCoolDown ();
	}

	public override List<SpecialFilterPair> GetSpecialFilterInfo (PedinaCommon mySelf)
	{
		List<SpecialFilterPair> retSFP = new List<SpecialFilterPair> ();
		foreach(PedinaCommon pc in pedina.summoner.GetPedineInCampo())
		{
			retSFP.Add (new SpecialFilterPair (pc.GetCurrentWP (), FilterTypes.Shield, 0, Side.LEFT));
		}

		// The null-waypoint entry stands for the summoner's own shield, tagged with the caster's
		// side.
		retSFP.Add (new SpecialFilterPair (null, FilterTypes.Shield, 0, mySelf.side));

		return retSFP;
	}

	public override int GetSpecialScore ()
	{
		// Two points per unit shielded: three units on the field score 6.
		return pedina.summoner.GetPedineInCampo ().Count * 2;
	}
}
