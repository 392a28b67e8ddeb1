using UnityEngine;

/// <summary>
/// Camera image effect that dims the screen around a highlighted spot. The HIGHLIGHT sequence step
/// keeps a reference to one but does not drive it yet, and nothing else sets it: it has no state
/// of its own to keep.
/// </summary>
public class HighlightImageEffect : MonoBehaviour
{
}
