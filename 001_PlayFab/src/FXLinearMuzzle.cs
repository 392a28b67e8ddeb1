/*
 * Drives the shader's _AnimTime from a curve once delay has passed, with time scaled by timeMul;
 * releasing Space restarts playback.
 */
using UnityEngine;

public class FXLinearMuzzle : MonoBehaviour {
	float _time;
	public float delay = 0;
	public AnimationCurve playBackCurve;
	public new Renderer renderer;
	public float timeMul = 1;

	void Start () {
		
	}

	void Update () {
		if (Input.GetKeyUp(KeyCode.Space))
		{
			_time = 0;
		}
		_time += Time.deltaTime * timeMul;
		if (_time < delay)
		{
			return;
		}

		renderer.material.SetFloat("_AnimTime", playBackCurve.Evaluate(_time - delay));
	}
}
