/*
 * Serializable list of rune id and count pairs, which is round-tripped through Unity's
 * JsonUtility.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RuneInfoWrapper
{
    public List<StoredRuneInfo> storedRuneList = new List<StoredRuneInfo>();

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Parses the string into a new object, copies that object's list into this one and returns
    /// this, so the call works on an existing instance.
    /// </summary>
    public RuneInfoWrapper FromJSON(string jsonString)
    {
        RuneInfoWrapper rInfoW = JsonUtility.FromJson<RuneInfoWrapper>(jsonString);
        storedRuneList = rInfoW.storedRuneList;
        return this;
    }
}

[System.Serializable]
public class StoredRuneInfo
{
    public int id;
    public int n;
}
