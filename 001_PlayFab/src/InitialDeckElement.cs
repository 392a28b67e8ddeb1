/*
 * ScriptableObject describing a starting deck by an id and three lists of breeds, levels and
 * elements.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class InitialDeckElement : ScriptableObject
{
	public int initialDeckId;
    public List<Breed> breedList;
    public List<int> levelList;
    public List<Element> elementList;

    public InitialDeckElement()
    {
        initialDeckId = 0;
        breedList = new List<Breed>();
        levelList = new List<int>();
        elementList = new List<Element>();
}

    /// <summary>
    /// Copies the id by value but the three lists by reference, so the clone and the source share
    /// them.
    /// </summary>
    public static InitialDeckElement Clone(InitialDeckElement a)
    {
        InitialDeckElement b = ScriptableObject.CreateInstance(typeof(InitialDeckElement)) as InitialDeckElement;

		b.initialDeckId= a.initialDeckId;
        b.breedList= a.breedList;
        b.levelList= a.levelList;
        b.elementList= a.elementList;

        return b;
    }

}
