/*
 * Counts down effectDuration seconds from each enable, then stops the particle system and its
 * children and disables a CFX3_Demo_Translate on the same object, if one is present.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    float d;
    void OnEnable()
    {
        d = effectDuration;
    }

    void Update()
    {
        // After d reaches zero it is no longer decremented, so the stop runs only once per enable.
        if (d > 0)
        {
            d -= Time.deltaTime;
            if (d <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);
                CFX3_Demo_Translate effect = gameObject.GetComponent<CFX3_Demo_Translate>();
                if(effect != null)
                {
                    effect.enabled = false;
                }
            }
        }

    }
}
