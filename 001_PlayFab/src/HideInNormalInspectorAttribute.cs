using UnityEngine;

/// <summary>
/// Holds no data; it changes nothing unless a property drawer checks for it.
/// </summary>
public class HideInNormalInspectorAttribute : PropertyAttribute { }
