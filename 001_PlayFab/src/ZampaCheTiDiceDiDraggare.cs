/*
 * Animates a tutorial paw dragging from startDrag to endDrag and back in a loop, each leg lasting
 * time seconds, after a delayed fade-in.
 */
using DG.Tweening;
using UnityEngine;

public class ZampaCheTiDiceDiDraggare : MonoBehaviour
{
	public Transform endDrag;
	public Transform startDrag;
	public Vector3 startOffsets;
	public Vector3 endOffsets;
	public float time;

	private void Start()
	{
		transform.position = startDrag.position + startOffsets;
		GoToEnd();
	}

	private void OnEnable()
	{
		// On first activation OnEnable runs before Start, which then moves the paw to the start
		// point and restarts the loop.
		transform.DOKill(false);
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		GetComponent<SpriteRenderer>().DOColor(Color.white, 1.5f).SetDelay(1f);
		transform.position = endDrag.transform.position + endOffsets;
		GoToEnd();
	}

	private void GoToEnd()
	{
		transform.DOKill(false);
		transform.DOMove(endDrag.position + endOffsets, time, false).OnComplete(GoToStart);
	}

	private void GoToStart()
    {
		transform.DOKill(false);
		transform.DOMove(startDrag.position + startOffsets, time, false).OnComplete(GoToEnd);
	}
}
