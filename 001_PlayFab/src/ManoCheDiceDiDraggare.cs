/*
 * Loops an object between a start transform and an end point to show a drag gesture. StartDrag
 * activates and places the object, GoToEnd and GoToStart chain their tweens endlessly, and
 * StopDrag kills the tweens and hides it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ManoCheDiceDiDraggare : MonoBehaviour {

    public Vector3 endDrag;
    public Transform startDrag;
    public Vector3 startOffsets;
    public Vector3 endOffsets;

    public float time;

    public void StartDrag(Transform start, Vector3 end, Vector3 startOffsets, Vector3 endOffsets, float time)
    {
        gameObject.SetActive(true);
        endDrag = end;
        startDrag = start;
        this.startOffsets = startOffsets;
        this.endOffsets = endOffsets;
        this.time = time;
        transform.position = startDrag.position + startOffsets;

        GoToEnd();
    }

    public void StopDrag()
    {
        transform.DOKill();
        gameObject.SetActive(false);
    }

    void GoToEnd()
    {
        transform.DOMove(endDrag + endOffsets, time)
            .SetDelay(0.5f)
            .OnComplete(GoToStart);
    }

    void GoToStart()
    {
        // The start position is read again on each pass, so the loop follows a moving start
        // transform, while the end point stays fixed.
        transform.DOMove(startDrag.position + startOffsets, time)
            .OnComplete(GoToEnd);
    }
}
