/*
 * Animates a charging muzzle. The strips grow toward scale 100 and, at random intervals, jitter
 * their rotation and shrink. The torus shrinks toward zero with a blend factor that grows over
 * time. After rayStartTime the ray effect is switched on and the shot moves along its local right
 * at a speed taken from a curve.
 */
using UnityEngine;
using System;

public class FXLinearMuzzleLoad : MonoBehaviour {

	[Serializable]
	public class LinearMuzzleLoadFXStrip
	{
		public Transform transform;
		private float _time;
		private float _timeCap;
		private float _resizeTime;
		public void Update()
		{
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * 100, Time.deltaTime);
			_time += Time.deltaTime;
			if (_time < _timeCap)
			{
				return;
			}
			// The next jitter happens after a random wait of 0 to 0.55 seconds.
			_timeCap = UnityEngine.Random.Range(0f, 0.55f);
			_time = 0;

			// Grows only on jitter frames, by that frame's deltaTime, so each jitter shrinks the
			// strip a little more.
			_resizeTime += Time.deltaTime;

			// The integer Range excludes its maximum, so each axis turns by -10 to 9 degrees.
			transform.Rotate(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(-10, 10));
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, _resizeTime);

		}
	}


	public LinearMuzzleLoadFXStrip[] strips;
	public float torusFadeSpeed = 0.0025f;
	public float rayStartTime = 1.5f;
	public GameObject rayFX;
	public Transform torus;
	private float _time;
	public GameObject rayShot;
	public AnimationCurve rayMoveCurve;


	void Start () {
		
	}

	void Update () {
		foreach (var s in strips)
		{
			s.Update();
		}

		_time += Time.deltaTime;
		// The blend factor is _time × torusFadeSpeed; at 0.0025 it reaches 1 only after 400
		// seconds.
		torus.localScale = Vector3.Lerp(torus.localScale, Vector3.zero, _time * torusFadeSpeed);



		if (_time > rayStartTime)
		{
			if (!rayFX.activeSelf)
			{
				rayFX.SetActive(true);
			}
			rayShot.transform.Translate(Vector3.right * Time.deltaTime * rayMoveCurve.Evaluate(_time - rayStartTime) * 0.5f);
		}

	}
}
