/*
 * At Start, shows the assigned sprite's texture on this object's mesh material.
 */
using UnityEngine;

public class SetAvatarTutorial : MonoBehaviour
{
    public Sprite sprite;

    void Start()
    {
        GetComponent<MeshRenderer>().material.mainTexture = sprite.texture;
    }
}
