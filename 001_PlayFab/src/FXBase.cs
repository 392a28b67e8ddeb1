/*
 * Base for delayed effects: Update adds frame time to _delayTime until it reaches delay, and only
 * then runs UpdateAfterDelay, where _time starts counting.
 */
using UnityEngine;

public class FXBase : MonoBehaviour
{
    public float delay;    

    protected float _delayTime;
    protected float _time;

    public void Update()
    {
        if(_delayTime < delay)
        {
            UpdateBeforeDelay();
            return;
        }
        UpdateAfterDelay();
    }

    protected virtual void UpdateBeforeDelay()
    {
        _delayTime += Time.deltaTime;
    }

    protected virtual void UpdateAfterDelay()
    {
        _time += Time.deltaTime;
    }
}
