/*
 * Special ability that damages every enemy unit GetAllInFrontUnit returns ahead of the caster and
 * also hits the enemy summoner, then starts the cooldown. HasTarget is always true, matching the
 * summoner hit that lands even with no unit in front. The preview, score and target lists all use
 * the waypoints GetNInFrontWP returns for a count of 10.
 */
using UnityEngine;
using System.Collections.Generic;

public class EarthQuake : UnitSpecialAbility {
	
	public override void ApplySpecialAction(PedinaCommon mySelf)
	{
		
		List<PedinaCommon> targets = BoardManager.Instance.GetAllInFrontUnit(mySelf.GetCurrentWP(), mySelf.side);
		int qnt = 0;
		foreach (PedinaCommon pc in targets) {
			if (pc.side == mySelf.side) {
				continue;
			}
			qnt++;
			// Each hit is ATTACK times the first parameter, rounded by the added 0.5: ATTACK 12 at
			// 0.4 gives 4.8, then 5; allies in the line are skipped.
			pc.getExplosionDamage ((int)(mySelf.currentAttributes [PedinaAttribute.ATTACK] * pedina.info.parametriSuperTecnica [0] + .5f));
		}

		mySelf.enemySummoner.BeAttacked ((int)(mySelf.currentAttributes [PedinaAttribute.ATTACK] * pedina.info.parametriSuperTecnica [0] + .5f));
		startCoolDown ();
	}

	public override bool HasTarget()
	{
		return true;
	}

	public override List<Vector3> GetTargetTransform ()
	{
		List<Vector3> vectors = new List<Vector3> ();
		List<WayPointScript> wps = BoardManager.Instance.GetNInFrontWP (pedina.GetCurrentWP (), pedina.side, 10);
		foreach(WayPointScript wp in wps)
		{
			vectors.Add (wp.transform.position);	
		}
		return vectors;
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
			// Three points per occupied waypoint whose unit is an enemy and targettable: two such
			// enemies score 6.
			if (wp.checkCharacter () && wp.getCharacter().side != pedina.side && wp.getCharacter().targettable)
			{
				qnt += 3;
			}
		}
		return qnt;
	}
}
