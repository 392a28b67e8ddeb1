/*
 * Wraps the match history list in an object because JsonUtility serializes objects rather than
 * bare lists, and converts that object to and from JSON.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MatchLogWrapper
{
    public List<MatchLogObject> listOfMatchLog;

    public MatchLogWrapper()
    {
        listOfMatchLog = new List<MatchLogObject>();
    }

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Replaces this list with the parsed one and returns this so calls can be chained.
    /// </summary>
    public MatchLogWrapper FromJSON(string jsonString)
    {
        MatchLogWrapper mL = JsonUtility.FromJson<MatchLogWrapper>(jsonString);
        this.listOfMatchLog = mL.listOfMatchLog;

        return this;
    }
}
