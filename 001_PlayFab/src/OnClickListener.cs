/*
 * Clicking this object's collider runs every callback added through AddEvent once, then fires the
 * Animator's "Attack" trigger if one is attached.
 */
using UnityEngine;

public class OnClickListener : MonoBehaviour
{
    public EVENT OnEvent;
    public delegate void EVENT();

    public void OnMouseDown()
    {
        FireEvent();

        if(GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().SetTrigger("Attack");
        }
    }

    public OnClickListener AddEvent(EVENT callback)
    {
        // Each wrapper clears the whole list before calling its callback, so one fire runs all
        // callbacks once, and a callback that re-adds itself stays registered for the next click.
        OnEvent += delegate()
        {
            ResetEvents();
            if (callback != null)
            {
                callback();
            }
        };
        return this;
    }

    public void FireEvent()
    {
        if (OnEvent != null)
        {
            OnEvent();
        }
    }

    public void ResetEvents()
    {
        OnEvent = null;
    }
   
 
}
