/*
 * Base MonoBehaviour that only holds a protected name string for subclasses.
 */
using DG.Tweening;
using UnityEngine;

public class AbilityCommon : MonoBehaviour {

    protected string nome;

}
