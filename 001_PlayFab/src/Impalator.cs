/*
 * Special ability that damages every enemy unit GetAllInFrontUnit returns ahead of the caster and
 * always hits the enemy summoner with the same amount, then starts the cooldown. HasTarget is
 * always true; the preview, score and target positions use the waypoints GetNInFrontWP returns for
 * a count of 10, with the enemy summoner's position appended to the targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Impalator : UnitSpecialAbility {
	
	public override void ApplySpecialAction(PedinaCommon mySelf)
	{		
		List<PedinaCommon> targets = BoardManager.Instance.GetAllInFrontUnit(mySelf.GetCurrentWP(), mySelf.side);
		// Rounded by the added 0.5: ATTACK 10 at 0.25 gives 2.5, then 3.
		int dmg = (int)(mySelf.currentAttributes [PedinaAttribute.ATTACK] * pedina.info.parametriSuperTecnica [0] + .5f);
		foreach (PedinaCommon pc in targets) {
			if (pc.side == mySelf.side) {
				continue;
			}
			pc.getExplosionDamage (dmg);
		}

		mySelf.enemySummoner.BeAttacked (dmg);
		startCoolDown ();
	}
	
	public override bool HasTarget()
	{
		return true;
	}

	public override List<SpecialFilterPair> GetSpecialFilterInfo (PedinaCommon mySelf)
	{
		List<SpecialFilterPair> retSFP = new List<SpecialFilterPair> ();	
		int damage = (int)(pedina.currentAttributes [PedinaAttribute.ATTACK] * pedina.info.parametriSuperTecnica [0] + .5f);
		List<WayPointScript> wps = BoardManager.Instance.GetNInFrontWP(mySelf.GetCurrentWP(), mySelf.side, 10);
		foreach(WayPointScript wp in wps)
		{
			retSFP.Add (new SpecialFilterPair (wp, FilterTypes.Area_Damage, damage, Side.LEFT));
		}

		retSFP.Add (new SpecialFilterPair (null, FilterTypes.Area_Damage, damage, pedina.enemySummoner.side));
		return retSFP;
	}
	public override int GetSpecialScore ()
	{
		int qnt = 0;
		List<WayPointScript> wps = BoardManager.Instance.GetNInFrontWP(pedina.GetCurrentWP(), pedina.side, 10);
		foreach(WayPointScript wp in wps)
		{
			if (wp.checkCharacter () && wp.getCharacter().side != pedina.side && wp.getCharacter().targettable)
			{
				qnt += 3;
			}
		}
		// Exactly three scoring enemies give 9, which is raised to 10; totals of 3, 6 or 12 stay
		// as they are.
		if (qnt == 9)
			qnt++;
		return qnt;
	}

	public override List<Vector3> GetTargetTransform ()
	{
		List<Vector3> vectors = new List<Vector3> ();
		List<WayPointScript> wps = BoardManager.Instance.GetNInFrontWP(pedina.GetCurrentWP(), pedina.side, 10);
		foreach(WayPointScript wp in wps)
		{
			vectors.Add (wp.transform.position);
		}
		vectors.Add (pedina.enemySummoner.transform.position);
		return vectors;
	}
}
