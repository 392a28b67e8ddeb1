using System.Collections;
using UnityEngine;

/// <summary>
/// Tap hint of the tutorials: a hand that keeps tapping a target (a button, a card) until KillTap.
/// One hand at a time: a new ShowTap replaces the old one. The hand follows the target while it
/// moves and goes away with it.
/// </summary>
public class TutorialTapManager : MonoBehaviour
{
	public GameObject tapPrefab;

	// Used by the short ShowTap calls: a tap lifts the hand by tapMovement in tapTime, brings it
	// back in tapTime, then rests tapPause.
	public float tapTime = 0.2f;
	public Vector3 tapMovement = new Vector3(-0.1f, 0.1f, 0.1f);
	public float tapPause = 0.25f;

	GameObject tap;

	public void ShowTap(Transform target, Vector3 offset)
	{
		ShowTap(target, offset, tapTime, tapMovement, tapPause);
	}

	public void ShowTap(Transform target, Vector3 offset, float time, float pause)
	{
		ShowTap(target, offset, time, tapMovement, pause);
	}

	/// <summary>
	/// The hand rests on target.position + offset (touching the target) and lifts by movement.
	/// </summary>
	public void ShowTap(Transform target, Vector3 offset, float time, Vector3 movement, float pause)
	{
		KillTap();
		tap = Instantiate(tapPrefab, target.position + offset, tapPrefab.transform.rotation);
		tap.name = "TutorialTap";
		// The hand may be a hidden template in the scene.
		tap.SetActive(true);
		StartCoroutine(Tap_CR(target, offset, time, movement, pause));
	}

	public void KillTap()
	{
		StopAllCoroutines();
		if (tap != null)
		{
			Destroy(tap);
		}
		tap = null;
	}

	IEnumerator Tap_CR(Transform target, Vector3 offset, float time, Vector3 movement, float pause)
	{
		while (target != null && tap != null)
		{
			// Up, then down onto the target; the position is read from the target every frame.
			for (float t = 0; t < time && target != null && tap != null; t += Time.deltaTime)
			{
				tap.transform.position = target.position + offset + movement * (t / time);
				yield return null;
			}
			for (float t = 0; t < time && target != null && tap != null; t += Time.deltaTime)
			{
				tap.transform.position = target.position + offset + movement * (1 - t / time);
				yield return null;
			}
			if (target == null || tap == null)
			{
				break;
			}
			tap.transform.position = target.position + offset;
			// Always waits at least one frame, so a zero time and pause cannot spin.
			yield return new WaitForSeconds(pause);
		}
		// The target is gone (a used card, a closed panel): the hint goes with it.
		if (tap != null)
		{
			Destroy(tap);
		}
		tap = null;
	}
}
