using System;
using UnityEngine;

/// <summary>
/// A rune asset (Resources/Runes): its id, the element of the pawns it evolves, its tier and
/// icon. numOfRuneOwned is user data, filled on the copies DeckManager hands out.
/// </summary>
[Serializable]
public class RuneElement : ScriptableObject
{
	public int runeId;
	public Element element;
	public RuneType runeType;
	public Sprite sprite;
	[Header("Informazioni dipendenti dall'utente, non toccare")]
	public int numOfRuneOwned;

	/// <summary>
	/// The sprite is shared with the source; the values are copied.
	/// </summary>
	public static RuneElement Clone(RuneElement a)
	{
		RuneElement r = ScriptableObject.CreateInstance(typeof(RuneElement)) as RuneElement;
		r.name = a.name;
		r.runeId = a.runeId;
		r.element = a.element;
		r.runeType = a.runeType;
		r.sprite = a.sprite;
		r.numOfRuneOwned = a.numOfRuneOwned;
		return r;
	}

	public StoredRuneInfo GetStoredInfo()
	{
		return new StoredRuneInfo()
		{
			id = runeId,
			n = numOfRuneOwned
		};
	}
}
