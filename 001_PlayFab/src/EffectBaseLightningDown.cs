/*
 * Animates a lightning strike through the fade states. Fade-in sets the side bolts' alpha, tints
 * the cores and side bolts with tintColor, scales the optional glow and fades the optional hit
 * quad. Each loop frame picks a random channel per bolt before running the base loop. Fade-out
 * reverses alpha, glow and hit quad but leaves the colours alone.
 */
using UnityEngine;

public class EffectBaseLightningDown : AutoUpdateEffect {
	
	public Color tintColor;
	
	public Renderer[] cores;
	public Transform glow;
	public Renderer[] sideLightnings;
	
	public Renderer hitQuad;
	
	protected override void Initialize() {
		if(hitQuad != null) {
			// The hit quad starts fully opaque before base initialisation runs.
			hitQuad.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,1) );
		}
		
		base.Initialize();
	}

	protected override void Update_FADEIN () {
		base.Update_FADEIN ();
		
		foreach(Renderer rend in sideLightnings) {
			rend.material.SetFloat("_Alpha",fadeInEvalValue);
			SetColor(rend);
		}
		
		foreach(Renderer rend in cores) {
			SetColor(rend);
		}
		
		// Glow scale equals the eval value; an eval value of 0.5 gives half size.
		if(glow != null)
			glow.localScale = Vector3.one * fadeInEvalValue;
		
		if(hitQuad != null) {
			hitQuad.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,fadeInEvalValue) );
		}
	}
	
	protected override void Update_LOOP () {
		foreach(Renderer rend in sideLightnings) {
			// The integer Range gives 0 or 1, chosen again for each renderer every frame.
			rend.material.SetFloat("_Chanel",Random.Range(0,2));
		}
		
		foreach(Renderer rend in cores) {
			rend.material.SetFloat("_Chanel",Random.Range(0,2));
		}
		
		base.Update_LOOP ();
	}
	
	protected override void Update_FADEOUT () {
		base.Update_FADEOUT ();
		
		foreach(Renderer rend in sideLightnings) {
			rend.material.SetFloat("_Alpha",fadeOutEvalValue);
		}
		
		if(glow != null)
			glow.localScale = Vector3.one * fadeOutEvalValue;
		
		if(hitQuad != null) {
			hitQuad.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,fadeOutEvalValue) );
		}
	}
	
	/// <summary>
	/// Writes the same tintColor to both _TintColor and _CoreColor on the renderer's material.
	/// </summary>
	private void SetColor(Renderer renderer) {
		renderer.material.SetColor("_TintColor",	tintColor);
		renderer.material.SetColor("_CoreColor",	tintColor);
	}
}
