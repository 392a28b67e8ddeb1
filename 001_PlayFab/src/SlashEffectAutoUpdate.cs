/*
 * Sets up a pooled slash effect: on pull it picks a random rotation, duration and curve strength,
 * then lays the line's points along a curve around the object. During fade-in it passes the
 * fade-in progress and tint to the line material.
 */
using UnityEngine;

public class SlashEffectAutoUpdate : AutoUpdateEffect
{
    public LineRenderer lineRenderer;
    public AnimationCurve lineCurve;
    public int lineSegments;
    public float lineLen;
    public AnimationCurve animCurve;
    public Color color;
    public bool vertical;
    public float lineCurveIntensity = 1;

    protected override void Update_FADEIN()
    {
        base.Update_FADEIN();

        lineRenderer.material.SetFloat("_AnimTime", this.fadeInEvalValue);
        lineRenderer.material.SetColor("_TintColor", this.color);
    }

    public override IPoolable PullFromPool()
    {
        // The int overload of Random.Range excludes its maximum, so the angle is a whole degree
        // from 0 to 359.
        transform.localRotation = vertical
             ? Quaternion.Euler(0, 0, -90)
             : Quaternion.Euler(0, 0, Random.Range(0, 360));


        duration = Random.Range(0.4f, 0.8f);
        lineCurveIntensity = Random.Range(0f, 2f);

        // Float so i / segmentCount is not integer division.
        var segmentCount = (float)lineSegments;

        // This shifts the points back by half the line's extent on both x and y; for example, 4
        // segments with lineLen 1 give an offset of (-2, -2, 0).
        var paddingOffsetVector3 = new Vector3(lineLen, lineLen, 0) * -segmentCount / 2;

        for (int i = 0; i < lineSegments; i++)
        {
            // Each point moves lineLen along x; its y samples the curve at i/segmentCount, which
            // runs from 0 to just under 1.
            lineRenderer.SetPosition(i, new Vector3(i * lineLen, lineCurve.Evaluate(i / segmentCount) * lineLen * lineCurveIntensity) + paddingOffsetVector3);
        }

        return base.PullFromPool();
    }
}
