/*
 * Special ability that hits the single cell directly ahead of the caster: the waypoint at the same
 * x and at y shifted by the caster's side cast to int. If that cell holds an enemy, the enemy
 * takes the ceiling of attack points times the first parameter, and the cooldown starts either
 * way. HasTarget checks the same cell and also requires a targettable occupant, while the filter
 * list previews a wider row of cells ahead.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleStrike : UnitSpecialAbility {
	
	public override void ApplySpecialAction(PedinaCommon mySelf)
	{		
		WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(mySelf.GetCurrentWP().coordinate.x, mySelf.GetCurrentWP().coordinate.y + (int)mySelf.side));
		// CeilToInt rounds up: 7 attack points at 1.5 gives 10.5, so 11.
		int damage = Mathf.CeilToInt(pedina.info.currentAttackPoint * pedina.info.parametriSuperTecnica[0]);		

		//Vedo se e' vuoto o allezato(quindi neutrale); non aggiungo limite alla scacchiera perchè se sono fuori evito il controllo finale
		if(wp == null || !wp.checkCharacter() || wp.getCharacter().side == mySelf.side)
		{
			startCoolDown();
			return;
		}
		
		wp.getCharacter().getExplosionDamage(damage);
		startCoolDown();
	}

	public override bool HasTarget()
	{
		WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(pedina.GetCurrentWP().coordinate.x, pedina.GetCurrentWP().coordinate.y + (int)pedina.side));
		if (wp == null || !wp.checkCharacter () || wp.getCharacter().side == pedina.side || !wp.getCharacter().targettable) 
		{
			return false;
		}

		return true;
	}
	
	public override List<SpecialFilterPair> GetSpecialFilterInfo (PedinaCommon mySelf)
	{
		List<SpecialFilterPair> retSFP = new List<SpecialFilterPair> ();	
		int damage = Mathf.CeilToInt(pedina.info.currentAttackPoint * pedina.info.parametriSuperTecnica[0]);
		// Marks each waypoint GetNInFrontWP returns for a count of 10 with the same damage, then
		// adds a null-waypoint entry.
		List<WayPointScript> wps = BoardManager.Instance.GetNInFrontWP(mySelf.GetCurrentWP(), mySelf.side, 10);
		foreach(WayPointScript wp in wps)
		{
			retSFP.Add (new SpecialFilterPair (wp, FilterTypes.Area_Damage, damage, Side.LEFT));
		}

		retSFP.Add (new SpecialFilterPair (null, FilterTypes.Area_Damage, damage, Side.LEFT));
		return retSFP;
	}

	public override List<SuperTecnicaInfo> AssignCardInfo ()
	{
		// Two card rows: the current ATTACK as text, then one with an empty value.
		return new List<SuperTecnicaInfo> () {
			new SuperTecnicaInfo (GameUtility.color.singleDamage, pedina.currentAttributes [PedinaAttribute.ATTACK].ToString (), "Danno singolo"),
			new SuperTecnicaInfo (GameUtility.color.targetNumber, string.Empty, "Bersaglio")
		};
	}

	public override List<Vector3> GetTargetTransform ()
	{
		List<Vector3> vectors = new List<Vector3> ();
		WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(pedina.GetCurrentWP().coordinate.x, pedina.GetCurrentWP().coordinate.y + (int)pedina.side));
		if(wp != null)
		{
			vectors.Add (wp.transform.position);
		}
		return vectors;
	}
}
