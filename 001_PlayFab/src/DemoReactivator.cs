/*
 * Destroys its own GameObject once the configured delay has passed after Start.
 */
using UnityEngine.UI;
using UnityEngine;

public class DemoReactivator : MonoBehaviour {

    public float TimeDelayToReactivate = 3f;

    void Start() {
        // Invoke finds Reactivate by its name string, so renaming it breaks this.
        Invoke("Reactivate", TimeDelayToReactivate);
    }

    void Reactivate() {
        Destroy(this.gameObject);
    }
}
