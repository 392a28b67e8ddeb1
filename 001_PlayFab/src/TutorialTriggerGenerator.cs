/*
 * Wires begin drag, drag and end drag events of the EventTrigger on this object or a parent to
 * StartDrag, OnDrag and EndDrag of a TutorialPosizionamento found under this object's grandparent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialTriggerGenerator : MonoBehaviour {

    bool generated;

    public void OnEnable()
    {
        // The three entries are added once; the trigger keeps them while this object is disabled.
        if (generated)
            return;
        generated = true;
        // Searches the grandparent and everything under it, so this object needs at least two
        // ancestors; the first match is used.
        TutorialPosizionamento pp = transform.parent.transform.parent.gameObject.GetComponentInChildren<TutorialPosizionamento>();
        EventTrigger trigger = GetComponentInParent<EventTrigger>();
        EventTrigger.Entry beginDrag = new EventTrigger.Entry();
        EventTrigger.Entry drag = new EventTrigger.Entry();
        EventTrigger.Entry endDrag = new EventTrigger.Entry();

        beginDrag.eventID = EventTriggerType.BeginDrag;
        // The lambdas capture pp and ignore the event data, so every later event goes to the piece
        // found on first enable.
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
