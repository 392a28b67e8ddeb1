/*
 * Each frame advances a fade clock, samples the curve with a random 0.9–1.2 flicker, and uses the
 * result for uniform scale and for tint alpha, which is clamped and halved.
 */
using UnityEngine;

public class FXLightGlobe : MonoBehaviour {
	public AnimationCurve fadeInCurve;
	private float _fadeTime = 0;
	public new Renderer renderer;
	public Color color;
	private Color _color;
	public float fadeSpeed = 1;
	private float _scaleMul = 1;

	void Start () {
		_color = color; 
	}

	void Update () {
		_fadeTime += Time.deltaTime * fadeSpeed;
		var fEval = fadeInCurve.Evaluate(_fadeTime) * Random.Range(0.9f, 1.2f);
		_color.a = Mathf.Clamp(fEval, 0f, 1f) * 0.5f;
		transform.localScale = (Vector3.one * fEval) * _scaleMul;
		renderer.material.SetColor("_TintColor", _color);
	}

}
