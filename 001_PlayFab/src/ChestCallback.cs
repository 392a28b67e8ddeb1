/*
 * Passes EndTapin calls on to EndTapinAction of the nearest ChestAnimatePrefab among its parents.
 */
using UnityEngine;

public class ChestCallback : MonoBehaviour {

    public void EndTapin()
    {
        GetComponentInParent<ChestAnimatePrefab>().EndTapinAction();
    }

}
