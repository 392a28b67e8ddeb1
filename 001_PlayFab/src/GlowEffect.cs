/*
 * Pulses a sprite's alpha up and down by 0.01 each frame, reversing once it leaves the 0.5 to 1
 * range.
 */
using UnityEngine;

public class GlowEffect : MonoBehaviour
{
    private float speed = 0.01f;

    // Update is called once per frame
    private void Update()
    {
        var col = GetComponent<SpriteRenderer>().color;

        col.a += speed;

        GetComponent<SpriteRenderer>().color = col;

        if (col.a > 1 || col.a < .5f)
            speed *= -1;
    }
}
