/*
 * Switches a particle GameObject on and off. isActive reports the particle's own activeSelf flag
 * and ignores whether its parents are active.
 */
using UnityEngine;

public class Charge : MonoBehaviour {

    public GameObject particle;

    public void Activate()
    {
        particle.SetActive(true);
    }

    public void Deactivate()
    {
        particle.SetActive(false);
    }

    public bool isActive
    {
        get
        {
            return particle.activeSelf;
        }
    }
}
