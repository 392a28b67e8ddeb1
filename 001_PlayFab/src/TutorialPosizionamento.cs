/*
 * Makes a tutorial piece draggable over the board and reports the drag result to
 * TutorialManager_1. TutorialTriggerGenerator wires StartDrag, OnDrag and EndDrag to drag events:
 * StartDrag unparents the piece, OnDrag moves it under the pointer on the y = 0 plane, and EndDrag
 * puts it back under its parent. Trigger contacts with the waypoint that matches index set placed,
 * which decides whether EndDrag calls the Win or the Fail callback; index 0 and 1 match WP_1_1,
 * index 2 matches WP_2_1.
 */
using UnityEngine;

public class TutorialPosizionamento : MonoBehaviour {
    
    public bool dragging = false;
    /// <summary>
    /// Original parent cached in Start; EndDrag reparents to it in both outcomes.
    /// </summary>
    Transform myParent;
    /// <summary>
    /// True while overlapping the waypoint accepted for this index; read by EndDrag.
    /// </summary>
    public bool placed = false;
    /// <summary>
    /// Selects the tutorial step (0, 1 or 2); any other value skips all TutorialManager_1 calls.
    /// </summary>
    public int index = 2;

    public GameObject particles;
    public GameObject preview;

    Vector3 mousePosition;

	// Use this for initialization
	void Start () 
    {
        myParent = transform.parent;

	}

    public void StartDrag()
    {
        dragging = true;
        // With no parent the piece moves freely in world space; its world position is kept.
        transform.SetParent(null);
        particles.SetActive(true);

        preview.SetActive(true);

        if(index == 0)
        {
            // Each call looks up TutorialManager_1 in the scene, so one must exist.
            FindObjectOfType<TutorialManager_1>().StartPrimoDrag();
        }
        else if(index == 1)
        {
            FindObjectOfType<TutorialManager_1>().StartSecondoDrag();
        }
        else if (index == 2)
        {
            FindObjectOfType<TutorialManager_1>().StartTerzoDrag();
        }


        
    }


    /// <summary>
    /// The plane has an up normal and passes through (0, z, 0), so z sets its height; the point is
    /// where the pointer ray meets it.
    /// </summary>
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
        preview.SetActive(false);

        // Not placed: snap back to the parent's origin and report failure.
        if (!placed)
        {
            transform.SetParent(myParent);
            transform.localPosition = Vector3.zero;

            if (index == 0)
            {
                FindObjectOfType<TutorialManager_1>().PrimoSpawnFamiliar_Failed();
            }
            else if (index == 1)
            {
                FindObjectOfType<TutorialManager_1>().SecondoSpawn_Fail();
            }
            else if (index == 2)
            {
                FindObjectOfType<TutorialManager_1>().TerzoSpawn_Fail();
            }
        }
        else
        {
            // Placed: reparent but keep the world position, so the piece stays where it was
            // dropped.
            transform.SetParent(myParent);

            if (index == 0)
            {
                FindObjectOfType<TutorialManager_1>().PrimoSpawnFamilar_Win();
            }
            else if (index == 1)
            {
                FindObjectOfType<TutorialManager_1>().SecondoSpawn_Win();
            }
            else if (index == 2)
            {
                FindObjectOfType<TutorialManager_1>().TerzoSpawn_Win();
            }
        }
    }

    /// <summary>
    /// Entering the accepted waypoint for this index sets placed and lights that step's filter;
    /// OnTriggerExit undoes both for the same name and index pairs.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.name == "WP_1_1" && index == 0)
        {
            placed = true;
            FindObjectOfType<TutorialManager_1>().IlluminaPrimoFiltro();
        }
        else if (coll.gameObject.name == "WP_1_1" && index == 1)
        {
            placed = true;
            FindObjectOfType<TutorialManager_1>().IlluminaSecondoFiltro();
        }
        else if (coll.gameObject.name == "WP_2_1" && index == 2)
        {
            placed = true;
            FindObjectOfType<TutorialManager_1>().IlluminaTerzoFiltro();
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.name == "WP_1_1" && index == 0)
        {
            placed = false;
            FindObjectOfType<TutorialManager_1>().ScurisciPrimoFiltro();
        }
        else if (coll.gameObject.name == "WP_1_1" && index == 1)
        {
            placed = false;
            FindObjectOfType<TutorialManager_1>().ScurisciSecondoFiltro();
        }
        else if (coll.gameObject.name == "WP_2_1" && index == 2)
        {
            placed = false;
            FindObjectOfType<TutorialManager_1>().ScurisciTerzoFiltro();
        }
    }
}
