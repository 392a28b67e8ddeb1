/*
 * A Unit subtype whose beAttacked hook does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class InteractableUnit : Unit
{	
	
	public virtual void beAttacked(global::PedinaCommon attacker)
	{
		
	}
}
