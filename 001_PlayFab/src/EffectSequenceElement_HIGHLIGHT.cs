/*
 * Sequence element in the CAMERA category holding a socket, its reference name and an intensity
 * defaulting to 0.5.
 */
using UnityEngine;

[EffectElementCategory("CAMERA")]
public class EffectSequenceElement_HIGHLIGHT : EffectSequenceElement {
    public Transform socket;

    [HideInInspector]
    public string socket_referenceName;

    private HighlightImageEffect hlFX;

    public float intensity = 0.5f;

    protected override void Initialize() {


    }

    public override void Exec(float time) {
    }
}
