/*
 * Keeps this object pinned to a socket transform once Activate is called, adding an extra
 * rotation, and destroys the object when the socket is gone.
 */
using UnityEngine;

public class SocketFollower : MonoBehaviour
{
    public Vector3 offsetRotation;

    private bool activated = false;

    private Transform socket;

    // Update is called once per frame
    void Update()
    {
        if (activated)
        {
            // Unity's null comparison is also true for a socket that has been destroyed.
            if (socket == null)
            {
                Destroy(this.gameObject);
                return;
            }

            transform.position = socket.transform.position;
            transform.rotation = socket.transform.rotation;
            // The offset is added after copying the socket's rotation, so it turns relative to the
            // socket.
            transform.localEulerAngles = transform.localEulerAngles + offsetRotation;
        }
    }

    public void Activate(Transform socket, Vector3 offsetRotation = default, Vector3 scale = default)
    {
        // Both an omitted scale and an explicit zero become one.
        if(scale == Vector3.zero)
        {
            scale = Vector3.one;
        }

        this.socket = socket;
        this.offsetRotation = offsetRotation;

        transform.localScale = scale;

        activated = true;
    }
}
