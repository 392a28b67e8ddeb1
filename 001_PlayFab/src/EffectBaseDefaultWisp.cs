/*
 * All behaviour is inherited from EffectBase.
 */
using UnityEngine;

public class EffectBaseDefaultWisp : EffectBase {
}
