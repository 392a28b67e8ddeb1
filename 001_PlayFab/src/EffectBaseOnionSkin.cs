/*
 * Fades every renderer under this object, its own renderer included, by scale and by the alpha of
 * one colour property. Initialize caches the renderers and their starting colours in two
 * index-aligned arrays, so renderers added later are not affected. The fade overrides then write
 * the current fade value as a uniform scale and as alpha, and each can be switched off by its
 * flag.
 */
using UnityEngine;

public class EffectBaseOnionSkin : AutoUpdateEffect {
    public bool clampScaleToOne;

    public bool fadeAffectScale = true;
    public bool fadeAffectColor = true;

    public string colorPropertyName = "_TintColor";

    private Renderer[] _renderers;

    private Color[] _originalColors;

    protected override void Initialize() {
        base.Initialize();

        _renderers = gameObject.GetComponentsInChildren<Renderer>();
        _originalColors = new Color[_renderers.Length];

        for (int i = 0; i < _renderers.Length; i++) {
            Renderer iRenderer = _renderers[i];

            // The original RGB is kept so fades change only alpha; the original alpha itself is
            // replaced, not multiplied.
            _originalColors[i] = iRenderer.material.GetColor(colorPropertyName);

            if (fadeAffectScale) {
                iRenderer.gameObject.transform.localScale = Vector3.one;
            }
        }
    }

    protected override void Update_FADEIN() {
        base.Update_FADEIN();

        for (int i = 0; i < _renderers.Length; i++) {
            Renderer iRenderer = _renderers[i];
            Color iOriginalColor = _originalColors[i];

            if (fadeAffectScale) {
                // With clampScaleToOne, an overshooting curve value such as 1.2 gives scale 1,
                // while the colour's alpha still receives 1.2.
                iRenderer.gameObject.transform.localScale = Vector3.one * (clampScaleToOne ? Mathf.Clamp01(fadeInEvalValue) : fadeInEvalValue);
            }

            if (fadeAffectColor) {
                iRenderer.material.SetColor(colorPropertyName, new Color(iOriginalColor.r, iOriginalColor.g, iOriginalColor.b, fadeInEvalValue));
            }
        }
    }

    protected override void Update_FADEOUT() {
        base.Update_FADEOUT();

        for (int i = 0; i < _renderers.Length; i++) {
            Renderer iRenderer = _renderers[i];
            Color iOriginalColor = _originalColors[i];

            if (fadeAffectScale) {
                iRenderer.gameObject.transform.localScale = Vector3.one * (clampScaleToOne ? Mathf.Clamp01(fadeOutEvalValue) : fadeOutEvalValue);
            }

            if (fadeAffectColor) {
                iRenderer.material.SetColor(colorPropertyName, new Color(iOriginalColor.r, iOriginalColor.g, iOriginalColor.b, fadeOutEvalValue));
            }
        }
    }

    public override void Update() {
        base.Update();
    }
}
