/*
 * Puts the RectTransform back at localPosition pos every time the object is disabled.
 */
using UnityEngine;

public class Repositioning : MonoBehaviour
{
    public Vector3 pos;

    private void OnDisable()
    {
        GetComponent<RectTransform>().localPosition = pos;
    }
}
