/*
 * ScriptableObject asset holding the list of per-level summoner stats, created empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class SummonerLevels : ScriptableObject
{
	public List<SummonerLevelInfo> summonerLevelList;

	public SummonerLevels()
	{
		summonerLevelList = new List<SummonerLevelInfo>();
	}
}
