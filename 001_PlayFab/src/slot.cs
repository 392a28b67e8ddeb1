using UnityEngine;

/// <summary>
/// A hand slot of the board GUI, the one a SlotEventTrigger belongs to. The slot carries no data of
/// its own: the hand's cards are kept by SlotsManager.
/// </summary>
public class slot : MonoBehaviour
{
}
