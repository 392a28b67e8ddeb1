/*
 * On attack, hits each enemy unit next to the struck unit for half the attacker's ATTACK, and
 * returns whether any unit was hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Blast : UnitAbility {

	public override bool ApplyOnAttack(PedinaCommon mySelf, PedinaCommon himSelf)
	{

		if (himSelf == null)
			return false;

		List<PedinaCommon> targets = BoardManager.Instance.GetNeighborsUnit (himSelf.GetCurrentWP());
		// ATTACK 7 halves to 3; below 2 the halved value is 0, so it is forced to 1.
		int bdp = mySelf.currentAttributes [PedinaAttribute.ATTACK] / 2 > 0 ? mySelf.currentAttributes [PedinaAttribute.ATTACK] / 2 : 1;
		bool damaged = false;
		foreach (PedinaCommon pc in targets) {
			if (pc.side == mySelf.side) {
				continue;
			}
			pc.getExplosionDamage ( bdp);
			damaged = true;
		}

		return damaged;
	}
}
