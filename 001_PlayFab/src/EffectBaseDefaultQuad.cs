/*
 * Fades every child renderer of the effect in and out by scale and by alpha. Initialize collects
 * the renderers and caches each material's colour from colorPropertyName. It also resets each
 * renderer's scale to one when scale is affected. On each fade-in or fade-out frame, every
 * renderer's object is scaled uniformly by the current eval value. Its colour is rewritten with
 * the cached RGB and an alpha derived from that value. Initialize must run before either fade,
 * because the fades index both arrays it fills.
 */
using UnityEngine;

public class EffectBaseDefaultQuad : EffectBase
{
	public bool fadeAffectScale = true;
	public bool fadeAffectColor = true;
	/// <summary>
	/// Read once per renderer in Initialize, then written again on every fade frame.
	/// </summary>
	public string colorPropertyName = "_TintColor";
	
	/// <summary>
	/// When true, the scale factor goes through Mathf.Clamp01, so an eval value of 1.3 scales to 1
	/// instead of 1.3.
	/// </summary>
	public bool clampScaleToOne = false;
	
	private Renderer[] _renderers;
	/// <summary>
	/// _originalColors[i] belongs to _renderers[i]. Both arrays are sized from the same renderer
	/// count in Initialize.
	/// </summary>
	private Color[] _originalColors;
	
	protected override void Initialize() {
		base.Initialize();
		_renderers = this.gameObject.GetComponentsInChildren<Renderer>();
		//cache original color
		_originalColors = new Color[_renderers.Length];
		for(int i = 0; i < _renderers.Length; ++i) {
			//cache renderers
			Renderer currentRenderer = _renderers[i];
			
			//cache colors
			_originalColors[i] = currentRenderer.material.GetColor(colorPropertyName);
			
			// reset scale
			if(fadeAffectScale)
				currentRenderer.gameObject.transform.localScale = Vector3.one;
		}
	}
	
	protected override void Update_FADEIN() {
		base.Update_FADEIN();
		for(int i = 0; i < _renderers.Length; ++i) {
			//cache renderers
			Renderer currentRenderer = _renderers[i];
			
			//cache colors
			Color currentOriginalColor = _originalColors[i];
			
			//scale
			if(fadeAffectScale)
				currentRenderer.gameObject.transform.localScale = (clampScaleToOne == false) ? fadeInEvalValue * Vector3.one : Mathf.Clamp01(fadeInEvalValue) * Vector3.one;
			
			//adjust color
			if(fadeAffectColor)
				currentRenderer.material.SetColor(colorPropertyName, new Color(currentOriginalColor.r, currentOriginalColor.g, currentOriginalColor.b, (fadeInEvalValue - 0.5f)));
		}
	}
	
	protected override void Update_FADEOUT () {
		base.Update_FADEOUT();
		for(int i = 0; i < _renderers.Length; ++i) {
			//cache renderers
			Renderer currentRenderer = _renderers[i];
			
			//cache colors
			Color currentOriginalColor = _originalColors[i];
			
			//scale
			if(fadeAffectScale)
				currentRenderer.gameObject.transform.localScale = (clampScaleToOne == false) ? fadeOutEvalValue * Vector3.one : Mathf.Clamp01(fadeOutEvalValue) * Vector3.one;
			
			//adjust color
			if(fadeAffectColor)
				currentRenderer.material.SetColor(colorPropertyName, new Color(currentOriginalColor.r, currentOriginalColor.g, currentOriginalColor.b,(fadeOutEvalValue - 0.5f)));
		}
	}
	
	public override IPoolable PullFromPool () {
		return base.PullFromPool();
	}
	
	public override IPoolable PushInPool () {
		foreach(Renderer item in _renderers) {
			
		}
		
		return base.PushInPool();
	}
}
