/*
 * After the inherited delay, blends scale from its Start value toward targetScale; a curve maps
 * normalized time to the factor, which Vector3.Lerp clamps to 0..1.
 */
using UnityEngine;

public class FXScaleTo : FXBase
{
    public AnimationCurve lerpCurve;
    public float duration;

    public Vector3 targetScale = Vector3.zero;

    private Vector3 _originalScale;

    // Use this for initialization
    private void Start () 
    {
        _originalScale = transform.localScale;
    }
    
    protected override void UpdateAfterDelay()
    {
        base.UpdateAfterDelay();

        float lerp = lerpCurve.Evaluate(_time / duration);
        transform.localScale = Vector3.Lerp(_originalScale, targetScale, lerp);
    }
}
