/*
 * Wires a unit's pointer input to its handlers at runtime. OnStart finds PedinaPosizionamento
 * among the grandparent's children, OnTap on the grandparent, and the nearest EventTrigger on this
 * object or an ancestor. It then appends entries that route BeginDrag, Drag and EndDrag to the
 * drag methods and PointerDown and PointerUp to OnTap's finger methods. Each call to OnStart
 * appends another set of entries, so calling it twice would run every handler twice.
 */
using UnityEngine;
using UnityEngine.EventSystems;



public class TriggerGenerator : MonoBehaviour
{

    bool firstUpdateDone;

    public void OnStart()
    {
        // This object must sit two levels below the unit root; with no grandparent this line
        // throws.
        PedinaPosizionamento script = transform.parent.transform.parent.gameObject.GetComponentInChildren<PedinaPosizionamento>();
        OnTap ot = transform.parent.transform.parent.gameObject.GetComponent<OnTap>();
        EventTrigger trigger = GetComponentInParent<EventTrigger>();

        EventTrigger.Entry entryBeginDrag = new EventTrigger.Entry();
        EventTrigger.Entry entryDrag = new EventTrigger.Entry();
        EventTrigger.Entry entryEndDrag = new EventTrigger.Entry();
        EventTrigger.Entry entryPointerClick = new EventTrigger.Entry();
        EventTrigger.Entry entryPointerDown = new EventTrigger.Entry();
        EventTrigger.Entry entryPointerUp = new EventTrigger.Entry();

        entryBeginDrag.eventID = EventTriggerType.BeginDrag;
        // The event data is ignored; OnDrag reads the pointer from Input.mousePosition instead.
        entryBeginDrag.callback.AddListener((eventData) => { script.StartDrag(); });
        trigger.triggers.Add(entryBeginDrag);

        entryDrag.eventID = EventTriggerType.Drag;
        entryDrag.callback.AddListener((eventData) => { script.OnDrag(); });
        trigger.triggers.Add(entryDrag);

        entryEndDrag.eventID = EventTriggerType.EndDrag;
        entryEndDrag.callback.AddListener((eventData) => { script.EndDrag(); });
        trigger.triggers.Add(entryEndDrag);

        entryPointerDown.eventID = EventTriggerType.PointerDown;
        entryPointerDown.callback.AddListener((eventData) => { ot.FingerDown(); });
        trigger.triggers.Add(entryPointerDown);

        entryPointerUp.eventID = EventTriggerType.PointerUp;
        entryPointerUp.callback.AddListener((eventData) => { ot.FingerUp(); });
        trigger.triggers.Add(entryPointerUp);

    }

    private void Update()
    {
        if (firstUpdateDone == false)
        {
            firstUpdateDone = true;
        }
    }
}
