/*
 * Adds tint fading and trail control on top of the particle effect. Initialize zeroes the
 * _TintColor alpha on every child material that has that property and keeps the colours. The fades
 * then set that alpha to the current eval value. Trails are switched on and set to emit during
 * fade-in. They are switched off, stopped and cleared when the effect goes back to the pool.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class EffectBaseDefaultTrails : EffectBaseDefaultParticles {
	
	private Renderer[] _renderers;
	private Color[] _colors;
	
	private PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base[] _trails;
	
	
	protected override void Initialize () {
		base.Initialize ();
		
		_renderers = this.gameObject.GetComponentsInChildren<Renderer>();
		_colors = new Color[_renderers.Length];
		for(int i = 0; i < _renderers.Length; ++i) {
			// Only materials with _TintColor are read and zeroed. Other slots keep the default
			// Color.
			if(_renderers[i].material.HasProperty("_TintColor")) {
				_colors[i] = _renderers[i].material.GetColor("_TintColor");
				_colors[i].a = 0;
				_renderers[i].material.SetColor("_TintColor",_colors[i]);
			}
		}
		
		_trails = this.gameObject.GetComponentsInChildren<PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base>();
		
	}
	
	public override IPoolable PushInPool () {
		// _trails is assigned only in Initialize, so it is null before that call.
		if(_trails != null) {
			foreach(var item in _trails) {
				item.enabled = false;
				item.Emit = false;
				item.ClearSystem(false);
			}
		}
		
		return base.PushInPool ();
	}
	
	protected override void Update_FADEIN () {
		base.Update_FADEIN ();
		// Only the alpha of each cached colour changes; RGB stays as read in Initialize.
		for(int i = 0; i < _renderers.Length; ++i) {
			
			_colors[i].a = fadeInEvalValue;
			_renderers[i].material.SetColor("_TintColor",_colors[i]);
		}
		
		if(_trails != null) {
			// Re-enabled on every fade-in frame, which undoes the disabling done in PushInPool.
			foreach(var item in _trails) {
				item.enabled = true;
				item.Emit = true;
			}
		}
	}
	
	protected override void Update_FADEOUT () {
		base.Update_FADEOUT ();
		for(int i = 0; i < _renderers.Length; ++i) {
			_colors[i].a = fadeOutEvalValue;
			_renderers[i].material.SetColor("_TintColor",_colors[i]);
		}
	}
}
