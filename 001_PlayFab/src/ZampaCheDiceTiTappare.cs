/*
 * Animates a tutorial paw tapping a target: it fades in, then moves back and forth between the
 * target's x plus offsets and a point movement units to the left, 0.5 s each way.
 */
using DG.Tweening;
using UnityEngine;

public class ZampaCheDiceTiTappare : MonoBehaviour
{
	public Transform targetTap;
	public float movement;
	public Vector3 offsets;
	bool started;

	private void Start()
	{
		transform.position = targetTap.position + offsets;
		GoBack();
		started = true;
	}

	private void OnEnable()
	{
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		GetComponent<SpriteRenderer>().DOColor(Color.white, 0.5f);
		transform.position = targetTap.position + offsets;
		// Shown again, the chain that OnDisable stopped starts over; Start begins the first one.
		if (started)
			GoBack();
	}

	private void OnDisable()
	{
		// Completing without callbacks ends the running tween without calling the next leg.
		transform.DOComplete(false);
	}

    private void GoToTarget()
	{
		transform.DOMoveX((targetTap.position + offsets).x, 0.5f, false).OnComplete(GoBack);
	}

    private void GoBack()
    {
		transform.DOMoveX(transform.position.x - movement, 0.5f, false).OnComplete(GoToTarget);
	}
}
