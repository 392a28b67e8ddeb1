/*
 * ScriptableObject asset holding the ordered entries that make up one dialogue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dialogue : ScriptableObject
{
    public List<DialogueElement> DialogItems;
}
