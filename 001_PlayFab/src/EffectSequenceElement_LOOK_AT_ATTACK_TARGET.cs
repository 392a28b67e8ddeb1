/*
 * Turns the effect's game object toward the attack target over the element's time span.
 */
using UnityEngine;

[EffectElementCategory("TARGET")]
public class EffectSequenceElement_LOOK_AT_ATTACK_TARGET : EffectSequenceElement {
    public Vector3 localOffset;
    public Vector3 worldOffset;

    private Quaternion startRotation;
    private Quaternion targetRotation;

    protected override void Initialize() {
        base.Initialize();

        if (effectGameObject != null) {
            startRotation = effectGameObject.transform.rotation;

            // LookAt is applied only to read the facing rotation, and then the start rotation is
            // restored. The point looked at is the target plus both offsets.
            effectGameObject.transform.LookAt(GetAttackTargetPosition() + worldOffset + localOffset);

            targetRotation = effectGameObject.transform.rotation;

            effectGameObject.transform.rotation = startRotation;
        }
    }

    public override void Exec(float time) {
        base.Exec(time);

        if (effectGameObject != null) {
            // Start time 1, duration 0.5 and time 1.25 give t 0.5, halfway; Slerp clamps t to
            // 0..1.
            float t = (time - timeSpan.startTime) / timeSpan.duration;

            effectGameObject.transform.rotation = Quaternion.Slerp(startRotation, targetRotation, t);
        }
    }
}
