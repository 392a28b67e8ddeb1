/*
 * Shows a knife with a trail that emits during the loop state. During fade-out the knife shrinks
 * toward zero. Pulling from the pool restores the knife's scale, and pushing disables and clears
 * the trail.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class EffectBaseGoblinKnife : EffectBase {

	public Trail trail;
	public GameObject knife;
	
	protected override void Initialize () {
		base.Initialize ();
	}
	
	protected override void Update_LOOP ()
	{
		//set trail
		trail.Emit = true;
		
		base.Update_LOOP ();
	}
	
	protected override void Update_FADEOUT ()
	{
		//lerp
		knife.transform.localScale = Vector3.Lerp(knife.transform.localScale,Vector3.zero, 20f*Time.deltaTime);
		
		base.Update_FADEOUT ();
	}
	
	public override IPoolable PullFromPool() {
		this.knife.transform.localScale = Vector3.one;
		
		this.trail.enabled = true;
		// Enabled but not emitting until Update_LOOP sets Emit.
		this.trail.Emit = false;
		
		return base.PullFromPool();
	}
	public override IPoolable PushInPool() {
		this.trail.enabled = false;
		this.trail.Emit = false;
		this.trail.ClearSystem(false);
		
		return base.PushInPool();
	}
}
