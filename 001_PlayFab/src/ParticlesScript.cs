/*
 * A component whose OnEnable hook is empty, so enabling it does nothing.
 */
using UnityEngine;

public class ParticlesScript : MonoBehaviour
{
    void OnEnable()
    {
    }
}
