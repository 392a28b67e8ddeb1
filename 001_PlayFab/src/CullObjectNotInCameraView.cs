/*
 * Each frame, switches the children of every child that has a BoxCollider on or off, depending on
 * whether that collider's bounds touch the main camera's view frustum. The frustum planes are
 * computed once in Start, so every test uses the frustum from that moment.
 */
using UnityEngine;
using System.Collections;

//culling for object not in camera view
public class CullObjectNotInCameraView : MonoBehaviour
{

    private Camera cam;
    private Plane[] planes;

    public ArrayList colliders = new ArrayList();

    void Start()
    {
        cam = Camera.main; //getCurrent camera (is main by default)

        //calculate current frustum
        planes = GeometryUtility.CalculateFrustumPlanes(cam);
    }

    void Update()
    {
        // An empty list means a collection pass: this frame only gathers the direct children's
        // BoxColliders, and culling starts on the next frame.
        if (colliders.Count <= 0)
        {
            foreach (Transform t in this.gameObject.transform)
            {
                BoxCollider bc = t.GetComponent<BoxCollider>();
                if (bc != null)
                    colliders.Add(bc);
            }
        }
        else
        {
            //for every object
            foreach (BoxCollider col in colliders)
            {
                // A destroyed collider empties the list so the next frame rebuilds it from the
                // current children; break is needed because the list being looped over was just
                // replaced.
                if (col == null)
                {
                    colliders = new ArrayList();
                    break;
                }

                if (GeometryUtility.TestPlanesAABB(planes, col.bounds))
                {
                    //enable all
                    foreach (Transform t in col.gameObject.transform)
                    {
                        t.gameObject.SetActive(true);
                    }
                }
                else
                {
                    //disable
                    foreach (Transform t in col.gameObject.transform)
                    {
                        t.gameObject.SetActive(false);
                    }
                }
            }
        }


    }
}
