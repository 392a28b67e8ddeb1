/*
 * Holds a player's economy record and converts it to and from JSON with Unity's JsonUtility. The
 * constructor gives a fresh account's values: zero currencies and trophies, arena 1, empty strings
 * and empty store lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EconomyInfoWrapper
{
    public int sm;
    public int hm;
    public int trophy;
    public int arena;
    public string lastD;
    public int mwin;
    public int smgain;
    public int hmgain;
    public int version;
    public List<StoreInfoObject> storeInfoPedine;
    public List<StoreInfoObject> storeInfoRune;
    public string dataS;

    public EconomyInfoWrapper()
    {
        sm = 0;
        hm = 0;
        trophy = 0;
        arena = 1;
        lastD = string.Empty;
        mwin = 0;
        smgain = 0;
        hmgain = 0;
        version = 0;
        storeInfoPedine = new List<StoreInfoObject>();
        storeInfoRune = new List<StoreInfoObject>();
        dataS = string.Empty;
    }

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Parses into a temporary object, copies every field into this one and returns this, so calls
    /// can be chained. The store lists are taken over from the parsed object rather than copied.
    /// Malformed JSON makes JsonUtility throw before any field changes.
    /// </summary>
    public EconomyInfoWrapper FromJSON(string jsonString)
    {
        EconomyInfoWrapper eI = JsonUtility.FromJson<EconomyInfoWrapper>(jsonString);
        this.sm = eI.sm;
        this.hm = eI.hm;
        this.trophy = eI.trophy;
        this.arena = eI.arena;
        this.lastD = eI.lastD;
        this.mwin = eI.mwin;
        this.smgain = eI.smgain;
        this.hmgain = eI.hmgain;
        this.version = eI.version;
        this.storeInfoPedine = eI.storeInfoPedine;
        this.storeInfoRune = eI.storeInfoRune;
        this.dataS = eI.dataS;

        return this;
    }

}
