/*
 * Hooks the begin drag, drag and end drag events of the nearest EventTrigger at or above this
 * object to the matching methods of a TutorialPosizionamento2 found under the grandparent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialTriggerGenerator2 : MonoBehaviour {

    bool generated;

    public void OnEnable()
    {
        // The three entries are added once; the trigger keeps them while this object is disabled.
        if (generated)
            return;
        generated = true;
        // The search starts at the grandparent and includes it, so two ancestors are required; the
        // first TutorialPosizionamento2 found is used.
        TutorialPosizionamento2 pp = transform.parent.transform.parent.gameObject.GetComponentInChildren<TutorialPosizionamento2>();
        EventTrigger trigger = GetComponentInParent<EventTrigger>();
        EventTrigger.Entry beginDrag = new EventTrigger.Entry();
        EventTrigger.Entry drag = new EventTrigger.Entry();
        EventTrigger.Entry endDrag = new EventTrigger.Entry();

        beginDrag.eventID = EventTriggerType.BeginDrag;
        // Each lambda captures pp and ignores eventData, so all three events reach the same piece
        // for as long as the trigger exists.
        beginDrag.callback.AddListener((eventData) => { pp.StartDrag(); });
        trigger.triggers.Add(beginDrag);

        drag.eventID = EventTriggerType.Drag;
        drag.callback.AddListener((eventData) => { pp.OnDrag(); });
        trigger.triggers.Add(drag);

        endDrag.eventID = EventTriggerType.EndDrag;
        endDrag.callback.AddListener((eventData) => { pp.EndDrag(); });
        trigger.triggers.Add(endDrag);
    }
}
