/*
 * Shakes this object's position with DOTween. Awake stores the latest instance in the static
 * Instance, and pressing Space resets the time scale to 1 and shakes.
 */
using DG.Tweening;
using UnityEngine;

public class Shaker : MonoBehaviour
{
    public float duration;
    public float strength = 1;
    public int vibrato = 10;
    public float randomness = 90;
    public static Shaker Instance;

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Time.timeScale = 1;
            Shake();
        }
    }
    public void Shake()
    {
        // Killing running tweens first keeps shakes from stacking.
        transform.DOKill();
        transform.DOShakePosition(duration, strength, vibrato, randomness);
    }
}
