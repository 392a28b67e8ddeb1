/*
 * A draggable tutorial piece that accepts any waypoint in waypointsAccepted.
 * TutorialTriggerGenerator2 wires its drag methods: StartDrag unparents it and lights each
 * accepted waypoint's start filter, OnDrag follows the pointer on the y = 0 plane, and EndDrag
 * only hides the particles. Trigger contacts set placed and remember the accepted waypoint
 * entered.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPosizionamento2 : MonoBehaviour
{

    public bool dragging = false;
    public bool placed = false;
    public List<TutorialWaypoint> waypointsAccepted;
    public int index = 2;

    public GameObject particles;

    Vector3 mousePosition;
    /// <summary>
    /// Last accepted waypoint entered; only leaving that one clears placed.
    /// </summary>
    GameObject target;

    public void StartDrag()
    {
        dragging = true;
        transform.SetParent(null);
        particles.SetActive(true);

        

        foreach (TutorialWaypoint wp in waypointsAccepted)
        {
            wp.IlluminaStart();
        }

    }

    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xz = new Plane(Vector3.up, new Vector3(0, z, 0));
        float distance;
        xz.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    public void OnDrag()
    {
        if (!dragging)
            return;

        mousePosition = GetWorldPositionOnPlane(Input.mousePosition, 0);

        Debug.DrawLine(transform.position, Camera.main.transform.position, Color.red, 0.5f);
        transform.position = mousePosition;

    }

    public void EndDrag()
    {
        particles.SetActive(false);
    }

    void OnTriggerEnter(Collider coll)
    {
        foreach (TutorialWaypoint wp in waypointsAccepted)
        {
            if (coll.gameObject == wp.gameObject)
            {
                placed = true;
                target = coll.gameObject;
            }
        }
    }
    

    void OnTriggerExit(Collider coll)
    {
        // placed is tested first, so target is read only when placed is true.
        if (placed == true && coll.gameObject == target.gameObject)
        {
            placed = false;
        }
    }
}
