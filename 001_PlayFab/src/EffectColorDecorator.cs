/*
 * Recolours every particle system and trail under this object to one colour. Particle renderers
 * get it as their _TintColor. Each trail's colour-over-life gradient has every colour key set to
 * it, keeping key times and alpha keys, and the edited array is assigned back.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class EffectColorDecorator : MonoBehaviour {
    public void SetColorByElement(Color color) {
        ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem particleSystem in particleSystems) {
            particleSystem.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor", color);
        }

        TrailRenderer_Base[] trailSystems = gameObject.GetComponentsInChildren<TrailRenderer_Base>();

        foreach (TrailRenderer_Base trailSystem in trailSystems) {
            GradientColorKey[] keys = trailSystem.TrailData.ColorOverLife.colorKeys;

            for (int i = 0; i < keys.Length; i++) {
                keys[i].color = color;
            }

            trailSystem.TrailData.ColorOverLife.colorKeys = keys;
        }
    }
}
