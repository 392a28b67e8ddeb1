/*
 * Wraps a list of StoredArmyInfo so Unity's JsonUtility, which needs an object at the top level,
 * can serialize it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class PedineInfoWrapper
{
    public List<StoredArmyInfo> storedArmyList = new List<StoredArmyInfo>();

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Parses into a temporary instance, copies only its list into this one, and returns this.
    /// </summary>
    public PedineInfoWrapper FromJSON(string jsonString)
    {
        PedineInfoWrapper result = JsonUtility.FromJson<PedineInfoWrapper>(jsonString);
        this.storedArmyList = result.storedArmyList;
        return this;
    }
}
