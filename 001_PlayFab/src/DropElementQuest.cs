using System;

/// <summary>
/// Drop of a quest match played against a normal deck (QuestMatchElement.Type ELEMENT or NORMAL):
/// the enemy deck and the money on offer are the Drop's own fields.
/// </summary>
[Serializable]
public class DropElementQuest : Drop
{
}
