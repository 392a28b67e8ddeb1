/*
 * Serializable summoner record of id, xp and name that converts to and from JSON with Unity's
 * JsonUtility.
 */
using UnityEngine;

[System.Serializable]
public class StoredSummonerInfo
{
    public int id;
    public int xp;
    public string nome;

    public StoredSummonerInfo()
    {
        id = 0;
        xp = 0;
        nome = string.Empty;
    }

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Parses into a new object, copies its fields into this one and returns this, so existing
    /// references see the loaded values.
    /// </summary>
    public StoredSummonerInfo FromJSON(string jsonString)
    {
        StoredSummonerInfo r = JsonUtility.FromJson<StoredSummonerInfo>(jsonString);
        this.id = r.id;
        this.xp = r.xp;
        this.nome = r.nome;

        return this;
    }
}
