/*
 * Deactivates its own game object a set number of seconds after each enable.
 */
using UnityEngine;
public class ParticleDisabler : MonoBehaviour
{
    private void OnEnable()
    {
        // The string must match the method name below, or the delayed call never runs.
        base.Invoke("Reactivate", this.TimeDelayToReactivate);
    }

    private void Reactivate()
    {
        base.gameObject.SetActive(false);
    }

    public float TimeDelayToReactivate = 1f;
}
