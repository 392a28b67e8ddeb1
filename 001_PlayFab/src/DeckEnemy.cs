using System;
using System.Collections.Generic;

/// <summary>
/// The opponent's cards and summoner level for a match against the computer.
/// </summary>
[Serializable]
public class DeckEnemy
{
	public int summonerLevel;
	public List<PedinaInfo> deck;

	public DeckEnemy()
	{
		summonerLevel = 1;
		deck = new List<PedinaInfo>();
	}

	/// <summary>
	/// Keeps the list given, not a copy.
	/// </summary>
	public DeckEnemy(List<PedinaInfo> pedine)
	{
		summonerLevel = 1;
		deck = pedine;
	}
}
