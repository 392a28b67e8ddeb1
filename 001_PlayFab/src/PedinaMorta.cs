/*
 * Plain value type that pairs a unit's info with a waypoint and an integer id.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public struct PedinaMorta
{
    public PedinaInfo info;
    public WayPointScript wp;
    public int id;

    public PedinaMorta(PedinaInfo info, WayPointScript wp, int id)
    {
        this.info = info;
        this.wp = wp;
        this.id = id;
    }
}
