using System;
using System.Collections.Generic;

/// <summary>
/// Drop of a wave (orde) quest match: AIQuestOrde spawns pedinaOrde wave by wave, numOfOndate waves.
/// </summary>
[Serializable]
public class DropOrdeQuest : Drop
{
	public List<QuestMatchPedina> pedinaOrde;
	public int numOfOndate;

	public DropOrdeQuest()
	{
		pedinaOrde = new List<QuestMatchPedina>();
		numOfOndate = 0;
	}
}
