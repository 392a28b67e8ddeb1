/*
 * Sequence element that deactivates the subject's game object on Exec, skipping a null subject or
 * one that is already inactive itself.
 */
using UnityEngine;

[EffectElementCategory("GAMEOBJECT")]
public class EffectSequenceElement_DISABLE : EffectSequenceElement {
    public Transform subject;

    [HideInInspector]
    public string subject_referenceName;

    public override void Exec(float time) {
        base.Exec(time);

        if (subject != null && subject.gameObject.activeSelf) {
            subject.gameObject.SetActive(false);
        }
    }
}
