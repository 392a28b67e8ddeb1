/*
 * Special ability that adds a DRONE state to the caster, spawns the prefab under the caster's
 * transform named Ability_Socket, hits a random enemy unit for ATTACK times the first parameter,
 * rounded, and raises a random ally's ATTACK through IncreaseAttribute. When GetRandomUnit returns
 * no enemy unit, the enemy summoner takes the damage instead; the cooldown starts last.
 */
using UnityEngine;
using System.Collections.Generic;

public class Drone : UnitSpecialAbility {

	public GameObject prefab;
	public GameObject drone;
	private string socket = "Ability_Socket";

	public override void ApplySpecialAction(PedinaCommon mySelf)
	{
		mySelf.AddState (State.DRONE, -1);
		drone = GameObject.Instantiate (prefab) as GameObject;
		drone.transform.SetParent (Find(mySelf.transform, socket));

		drone.transform.localPosition = Vector3.zero;
		
		PedinaCommon enemy = mySelf.enemySummoner.GetRandomUnit (true);
		int attack = (int)(pedina.currentAttributes [PedinaAttribute.ATTACK] * mySelf.info.parametriSuperTecnica [0] + 0.5f);
		int attack2 = (int)(pedina.currentAttributes [PedinaAttribute.ATTACK] * mySelf.info.parametriSuperTecnica [1] + 0.5f);

		if(enemy != null)
		{
			enemy.getExplosionDamage(attack);
		}
		else
		{
			mySelf.enemySummoner.BeAttacked(attack);
		}

		PedinaCommon ally = mySelf.summoner.GetRandomUnit (false);
		if(ally != null)
		{
			ally.IncreaseAttribute(PedinaAttribute.ATTACK, 2, -1, false, 0);
		}

		startCoolDown ();
	}

	public override List<SpecialFilterPair> GetSpecialFilterInfo (PedinaCommon mySelf)
	{
		return new List<SpecialFilterPair> (){ new SpecialFilterPair (mySelf.GetCurrentWP (), FilterTypes.Attack_Buff, 0, Side.LEFT) };
	}

	/// <summary>
	/// Depth-first search that tests the node itself before its children in index order, returning
	/// the first match or null.
	/// </summary>
	public Transform  Find(Transform target, string name){  
		if( target.name == name ){
			return target;
		}
		
		for(int i = 0; i < target.childCount; i++){
			Transform child;
			child = Find( target.GetChild(i), name );                      
			if(child != null ) return child;
		}     
		return null;                
	}

	/// <summary>
	/// Two points per enemy unit on the field.
	/// </summary>
	public override int GetSpecialScore ()
	{
		int ret = 0;
		foreach(PedinaCommon pc in pedina.enemySummoner.GetPedineInCampo())
		{
			ret += 2;
		}
		return ret;
	}
}
