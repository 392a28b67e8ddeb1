using UnityEngine;

//require to disable particles for deactivate
public class ParticlesReactivator : MonoBehaviour
{
    public float TimeDelayToReactivate = 3;

    void OnEnable()
    {
        // Each time the object is enabled, it turns itself off again after TimeDelayToReactivate
        // seconds. Invoke finds Reactivate by its name.
        Invoke("Reactivate", TimeDelayToReactivate);
    }

    void Reactivate()
    {
        gameObject.SetActive(false);
    }
}
