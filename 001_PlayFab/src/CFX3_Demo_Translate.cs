/*
 * Gives the object a random starting rotation, masked per axis by rotation, then moves it along
 * its local axis at speed units per second each frame.
 */
using UnityEngine;

public class CFX3_Demo_Translate : MonoBehaviour
{
    public float speed = 30f;
    public bool gravity = false;
    public Vector3 rotation = Vector3.forward;
    public Vector3 axis = Vector3.forward;
    Vector3 dir;
    void Start ()
    {
         dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
         // Scale multiplies component by component, so a zero in rotation keeps that angle at
         // zero; the default keeps only the Z angle.
         dir.Scale( rotation );
        transform.localEulerAngles = dir;
    }

    void Update ()
    {
        transform.Translate(axis * speed * Time.deltaTime, Space.Self);
    }
}
