/*
 * Serializable holder for stored quest records and story ids, converted to and from JSON with
 * Unity's JsonUtility.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StoredQuestInfoWrapper
{
    public List<StoredQuestInfo> listOfStoredQuest;
    public List<int> listOfStoredStory;

    public StoredQuestInfoWrapper()
    {
        listOfStoredQuest = new List<StoredQuestInfo>();
        listOfStoredStory = new List<int>();
    }

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }
    /// <summary>
    /// Fills this instance from the parsed copy and returns this, so a fresh wrapper can be loaded
    /// in one expression.
    /// </summary>
    public StoredQuestInfoWrapper FromJSON(string jsonString)
    {
        StoredQuestInfoWrapper v = JsonUtility.FromJson<StoredQuestInfoWrapper>(jsonString);
        this.listOfStoredQuest = v.listOfStoredQuest;
        this.listOfStoredStory = v.listOfStoredStory;
        return this;
    }
}
