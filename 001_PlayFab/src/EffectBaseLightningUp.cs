/*
 * Drives a lightning effect's materials and glow through the fade phases of AutoUpdateEffect.
 * During fade-in, the side lightnings take the fade value as their _Alpha, and every side and core
 * renderer gets tintColor as both tint and core colour. The optional glow is scaled uniformly by
 * the same value.
 */
using UnityEngine;

public class EffectBaseLightningUp : AutoUpdateEffect {
    public Color tintColor;

    public Renderer[] cores;

    public Transform glow;

    public Renderer[] sideLightnings;

    protected override void Initialize() {
        base.Initialize();
    }

    protected override void Update_FADEIN() {
        base.Update_FADEIN();

        foreach (Renderer renderer in sideLightnings) {
            renderer.material.SetFloat("_Alpha", fadeInEvalValue);

            SetColor(renderer);
        }

        foreach (Renderer renderer in cores) {
            SetColor(renderer);
        }

        if (glow != null) {
            glow.transform.localScale = Vector3.one * fadeInEvalValue;
        }
    }

    protected override void Update_LOOP() {
        base.Update_LOOP();
    }

    /// <summary>
    /// Fade-out only lowers the side _Alpha and the glow scale, so colours set during fade-in are
    /// left as they are.
    /// </summary>
    protected override void Update_FADEOUT() {
        base.Update_FADEOUT();

        foreach (Renderer renderer in sideLightnings) {
            renderer.material.SetFloat("_Alpha", fadeOutEvalValue);
        }

        if (glow != null) {
            glow.transform.localScale = Vector3.one * fadeOutEvalValue;
        }
    }

    private void SetColor(Renderer renderer) {
        renderer.material.SetColor("_TintColor", tintColor);
        renderer.material.SetColor("_CoreColor", tintColor);
    }
}
