/*
 * Runs a moving shine across a UI Image. Select swaps in a shine-shader material and starts a
 * coroutine that advances _ShineLocation by velocity every physics step, wrapping back to 0 past
 * 2. Deselect swaps in a default sprite material and sets valueMovement to -1, which ends the
 * loop. Enabling selects and disabling deselects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EffectSpriteShine : MonoBehaviour {

    Image image;
    public bool selected = false;
    /// <summary>
    /// Negative means idle, and animation_CR loops only while this is zero or more.
    /// </summary>
    float valueMovement = -1;

    [Range(0.001f,0.02f)]
    public float velocity = 0.009f;

    [Range(0f,1f)]
    public float width = 0.18f;

    void OnEnable()
    {
        image = GetComponent<Image>();
        Select();
    }

    void OnDisable()
    {
        Deselect();
    }

    public void Select()
    {
        if (image == null) return;
        // Repeated calls while selected return here, so materials and coroutines do not stack.
        if (selected) return;

        selected = true;
        image.material = new Material(Shader.Find("Custom/Shine_2DSprite"));
        image.material.SetFloat("_ShineWidth", width);
        image.material.SetFloat("_ShineLocation", 0);
        valueMovement = 0;

        // Stops any earlier run by name first, so only one loop drives the location.
        StopCoroutine("animation_CR");
        StartCoroutine("animation_CR");
    }

    public void Deselect()
    {
        if (image == null) return;
        if (selected == false) return;

        selected = false;
        image.material = new Material(Shader.Find("Sprites/Default")); ;
        valueMovement = -1;
    }

    IEnumerator animation_CR()
    {
        while (valueMovement >= 0)
        {
            valueMovement += velocity;
            image.material.SetFloat("_ShineLocation", valueMovement);
            yield return new WaitForFixedUpdate();

            // At the default 0.009 per step, the 223rd step passes 2 and wraps to 0.
            if (valueMovement > 2)
            {
                valueMovement = 0;
            }
        }
    }
}
