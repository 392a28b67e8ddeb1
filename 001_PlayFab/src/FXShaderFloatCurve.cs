/*
 * After the inherited delay, writes a curve sampled at elapsed time over duration into the named
 * float property of the renderer's material each frame.
 */
using UnityEngine;

public class FXShaderFloatCurve : FXBase
{
    public AnimationCurve floatCurve;
    public float duration;

    public string floatShaderPropertyName = "FloatParam";

    private Renderer _renderer;

    // Use this for initialization
    private void Start ()
    {
        _renderer = GetComponent<Renderer>();
    }

    protected override void UpdateAfterDelay()
    {
        base.UpdateAfterDelay();

        _renderer.material.SetFloat(floatShaderPropertyName, floatCurve.Evaluate(_time / duration));
    }
}
