/*
 * Special ability that blows up around the first enemy in the caster's line: that unit and its
 * neighbours each take the same damage if they are enemies, and the enemy summoner takes it once
 * more when any hit unit stands on a waypoint flagged summonerHitPoint. With no such enemy it only
 * starts the cooldown. GetSpecialFilterInfo rebuilds the same target set to preview it, and
 * GetTargetTransform returns just the central unit's position.
 */
using UnityEngine;
using System.Collections.Generic;

public class Explosion : UnitSpecialAbility {
	
	public override void ApplySpecialAction(PedinaCommon mySelf)
	{
		
		WayPointScript wp = BoardManager.Instance.GetFirstEnemyInLine (mySelf, false);
		if (wp == null || !wp.checkCharacter ())
			{
			startCoolDown ();
			return;
		}
		PedinaCommon pc = wp.getCharacter ();

		List<PedinaCommon> targets = BoardManager.Instance.GetNeighborsUnit (wp);
		// The struck unit is appended to its neighbours so it is damaged along with them.
		targets.Add (pc);
		// Truncated, not rounded: ATTACK 9 at 0.5 gives 4.5, so 4.
		int dmg = (int)(mySelf.currentAttributes [PedinaAttribute.ATTACK] * pedina.info.parametriSuperTecnica [0]);
		bool summonerHit = false;
		foreach (PedinaCommon pcc in targets) {
			if (pcc.side == mySelf.side) {
				continue;
			}
			pcc.getExplosionDamage ( dmg);
			// A flag rather than an immediate hit, so two units on summonerHitPoint waypoints
			// still damage the summoner only once.
			if (pcc.GetCurrentWP().summonerHitPoint)
				summonerHit = true;
		}
		if (summonerHit)
			mySelf.enemySummoner.BeAttacked (dmg);
		startCoolDown ();
	}
	
	public override bool HasTarget()
	{
		WayPointScript wp = BoardManager.Instance.GetFirstEnemyInLine (pedina, false);
		if (wp == null || !wp.checkCharacter ()) 
		{
			return false;
		}
		return true;
	}

	public override List<SpecialFilterPair> GetSpecialFilterInfo (PedinaCommon mySelf)
	{
		List<SpecialFilterPair> retSFP = new List<SpecialFilterPair> ();
		WayPointScript wp = BoardManager.Instance.GetFirstEnemyInLine (mySelf, false);
		int dmg = (int)(pedina.currentAttributes [PedinaAttribute.ATTACK] * pedina.info.parametriSuperTecnica [0]);
		if (wp != null && wp.checkCharacter ())
		{
			PedinaCommon pc = wp.getCharacter ();
			List<PedinaCommon> targets = BoardManager.Instance.GetNeighborsUnit (wp);
			targets.Add (pc);
			bool summonerHit = false;
			foreach (PedinaCommon pcc in targets) {
				if (pcc.side == mySelf.side) {
					continue;
				}
				retSFP.Add (new SpecialFilterPair (pcc.GetCurrentWP (), FilterTypes.Area_Damage, dmg, Side.LEFT));
				if (pcc.GetCurrentWP().summonerHitPoint)
					summonerHit = true;
			}
			// Adds the summoner preview entry only under the same waypoint-flag condition that
			// ApplySpecialAction uses.
			if (summonerHit)
				retSFP.Add (new SpecialFilterPair (null, FilterTypes.Area_Damage, dmg, Side.LEFT));
		}
		return retSFP;
	}

	/// <summary>
	/// Every enemy unit in the blast scores 2.
	/// </summary>
	public override int GetSpecialScore ()
	{
		int qnt = 0;
		WayPointScript wp = BoardManager.Instance.GetFirstEnemyInLine (pedina, false);
		if (wp != null && wp.checkCharacter ())
		{
			PedinaCommon pc = wp.getCharacter ();
			List<PedinaCommon> targets = BoardManager.Instance.GetNeighborsUnit (wp);
			targets.Add (pc);
			foreach (PedinaCommon pcc in targets) {
				if (pcc.side == pedina.side) {
					continue;
				}
				qnt += 2;
			}
		}
		return qnt;
	}

	public override List<Vector3> GetTargetTransform ()
	{
		List<Vector3> vectors = new List<Vector3> ();
		WayPointScript wp = BoardManager.Instance.GetFirstEnemyInLine (pedina, false);
		if (wp != null && wp.checkCharacter ())
		{
			PedinaCommon pc = wp.getCharacter ();
			vectors.Add (pc.transform.position);	
		}
		return vectors;
	}
}
