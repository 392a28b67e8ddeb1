/*
 * Moves the effect's game object from source to target, each with its own offset, across the
 * element's time span.
 */
using UnityEngine;

[EffectElementCategory("MOVE")]
public class EffectSequenceElement_MOVE_FROM_TO : EffectSequenceElement {
    public Transform source;

    [HideInInspector]
    public string source_referenceName;

    public Transform target;

    [HideInInspector]
    public string target_referenceName;

    public Vector3 sourceOffset;
    public Vector3 targetOffset;

    public override void Exec(float time) {
        base.Exec(time);

        if (effectGameObject != null) {
            float t = (time - timeSpan.startTime) / timeSpan.duration;

            // Both endpoints are re-read every call, so moving transforms are followed. Lerp
            // clamps t, so the object stays at the target after the span.
            effectGameObject.transform.position = Vector3.Lerp(source.transform.position + sourceOffset, target.transform.position + targetOffset, t);
        }
    }
}
