using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved chests ("chest_infos"): the slots and the position in the reward chest sequence.
/// JsonUtility cannot write a bare list, so the list sits inside this wrapper.
/// </summary>
[System.Serializable]
public class ChestInfoWrapper
{
	public List<StoredChestInfo> chestList;
	public int rewardProgress;

	public ChestInfoWrapper()
	{
		chestList = new List<StoredChestInfo>();
		rewardProgress = 0;
	}

	public string ToJSON()
	{
		return JsonUtility.ToJson(this);
	}

	/// <summary>
	/// Overwrites this instance with the parsed values and returns it for chaining; a missing list
	/// reads as empty.
	/// </summary>
	public ChestInfoWrapper FromJSON(string jsonString)
	{
		ChestInfoWrapper w = JsonUtility.FromJson<ChestInfoWrapper>(jsonString);
		this.chestList = w.chestList != null ? w.chestList : new List<StoredChestInfo>();
		this.rewardProgress = w.rewardProgress;
		return this;
	}
}
