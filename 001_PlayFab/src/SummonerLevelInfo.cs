using UnityEngine;
using System;

/// <summary>
/// Stats for one summoner level.
/// </summary>
[System.Serializable]
public class SummonerLevelInfo
{
	public int level;							//livello del summoner
	public int healt;							//punti dello stesso
	public int expCap;							//esperienza massima per salire di livello

	public SummonerLevelInfo()
	{
		level = 0;
		healt = 0;
		expCap = 0;
	}
}
