/*
 * After the inherited delay, each frame sets the named color on the renderer's material to the
 * color read at Start, with its alpha multiplied by a curve.
 */
using UnityEngine;

public class FXColorAlphaCurve : FXBase
{
    public AnimationCurve alphaCurve;
    public float duration;

    public string colorShaderPropertyName = "_TintColor";

    private Color _originalColor;
    private Renderer _renderer;

    // Use this for initialization
    private void Start ()
    {
        _renderer = GetComponent<Renderer>();
        _originalColor = _renderer.material.GetColor(colorShaderPropertyName);
    }

    protected override void UpdateAfterDelay()
    {
        base.UpdateAfterDelay();

        var color = _originalColor;
        // The curve input is 0 when the delay ends and 1 after duration seconds.
        color.a *= alphaCurve.Evaluate(_time / duration);
        _renderer.material.SetColor(colorShaderPropertyName, color);
    }
}
