/*
 * After the inherited delay, multiplies the scale captured at Start by a curve sampled at elapsed
 * time over duration.
 */
using UnityEngine;

public class FXScaleCurve : FXBase
{
    public AnimationCurve scaleCurve;
    public float duration;

    private Vector3 _originalScale;

    // Use this for initialization
    private void Start ()
    {
        _originalScale = transform.localScale;
    }

    protected override void UpdateAfterDelay()
    {
        base.UpdateAfterDelay();
        transform.localScale = _originalScale * scaleCurve.Evaluate(_time / duration);
    }
}
