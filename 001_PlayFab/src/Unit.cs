/*
 * Base for board objects that stand on a waypoint: OnStart caches the transform, and subclasses
 * may override how the waypoint is read and set.
 */
using UnityEngine;
using DG.Tweening;

public class Unit : MonoBehaviour
{
    protected WayPointScript currentWP;
    internal Transform myTransform;
    public bool targettable = false;

    // Use this for initialization
    public virtual void OnStart()
    {
        myTransform = transform;
    }

    public virtual WayPointScript GetCurrentWP()
    {
        return currentWP;
    }

    public virtual void SetCurrentWP(WayPointScript wp)
    {
        currentWP = wp;
    }
}
