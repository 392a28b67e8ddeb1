/*
 * Snaps this object to target's position each time it is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialCarta : MonoBehaviour
{
    public Transform target;
    private void OnEnable()
    {
        transform.position = target.transform.position;
    }
}
