/*
 * Shows pc's special filter while the slot is held down and hides it on release. A slot with no pc
 * ignores both events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SlotEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public PedinaCommon pc;
    public slot slot;

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press does nothing while a GameManagerTutorial exists in the scene, but a release
        // still hides the filter.
        if (pc == null || FindObjectOfType<GameManagerTutorial>() != null) return;

        pc.ShowSpecialFilter();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pc == null) return;

        pc.HideSpecialFilter();
    }
}
