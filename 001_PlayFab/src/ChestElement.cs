using System;
using UnityEngine;

/// <summary>
/// One chest kind from the chest table (CSVReader): its unlock time, colours and, per arena
/// (index arena - 1), what it gives.
/// </summary>
[Serializable]
public class ChestElement
{
	public ChestType chestType;
	public int secondsOpenCap;
	public Color chestColor = Color.white;
	public Color chestBackgroundColor = Color.white;
	/// <summary>
	/// Cards: cardsNumber holds the count per rarity, common at 0 to ASGARD_LEGEND at 4;
	/// probability is the chance of each rarity when a common slot is rolled again.
	/// </summary>
	public ChestExtraction[] cardsExtraction = new ChestExtraction[0];
	/// <summary>
	/// Runes: cardsNumber[0] is how many, probability the chance of each RuneType.
	/// </summary>
	public ChestExtraction[] runeExtraction = new ChestExtraction[0];
}

/// <summary>
/// What a chest gives in one arena.
/// </summary>
[Serializable]
public class ChestExtraction
{
	public int[] cardsNumber = new int[0];
	public float[] probability = new float[0];
}
