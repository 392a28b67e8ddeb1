/*
 * A pooled slash line. On each pull from the pool it picks a random angle (fixed at -90° when
 * vertical), a duration of 0.4–0.8 and a curve intensity of 0–2, and rebuilds the line points.
 * During fade-in it sends the fade value and tint to the line's shader.
 */
using UnityEngine;

public class SlashEffect : StateEffect {

	public LineRenderer lineRenderer;
	public AnimationCurve lineCurve;
	public int lineSegments;
	public float lineLen;
	public AnimationCurve animCurve;
	public Color color;
	public bool vertical;
	public float lineCurveIntensity = 1f;

	protected override void Initialize()
	{
		base.Initialize();
	}



	protected override void Update_FADEIN()
	{
		base.Update_FADEIN();
		lineRenderer.material.SetFloat("_AnimTime", fadeInEvalValue);
		lineRenderer.material.SetColor("_TintColor", color);
	}

	public override IPoolable PullFromPool()
	{
		transform.localRotation = vertical ? Quaternion.Euler(0, 0, -90) : Quaternion.Euler(0, 0, Random.Range(0, 360));
		duration = Random.Range(0.4f, 0.8f);
		lineCurveIntensity = Random.Range(0f, 2f);
		float segF = lineSegments;
		// Offsets both x and y by -lineLen × lineSegments / 2. For example, with 4 segments of
		// length 1, x runs -2, -1, 0, 1 and y is the curve value minus 2.
		Vector3 c = new Vector3(lineLen, lineLen, 0) * -segF / 2;
		for (int i = 0 ; i < lineSegments ; i++)
		{
			// The curve is sampled at i/segF, so it runs from 0 up to (n-1)/n and never reaches 1.
			lineRenderer.SetPosition(i,new Vector3(i*lineLen, lineCurve.Evaluate(i/segF)*lineLen*lineCurveIntensity) + c);
		}
		return base.PullFromPool();
	}



}
