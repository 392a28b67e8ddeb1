/*
 * Holds a summoner's fixed data plus the player-dependent xp, and converts that xp to and from
 * StoredSummonerInfo records matched by id.
 */
using UnityEngine;

[System.Serializable]
public class SummonerElement : ScriptableObject
{
    [Header("Informazioni che rappresentano il Summoner")]
    public int idSummoner;
    public string nomeSummoner;
    public string nomePlayer;
    public GameObject[] prefab;
    public Sprite avatarBig, avatarSmall;
    public SummonerSpecialAbility special;
    public int chargesForSpecial;
    [Header("Informazioni dipendenti dall'utente, non toccare")]
    public int summonerXp;

    /// <summary>
    /// Cloning the ScriptableObject instantle
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    public static SummonerElement Clone(SummonerElement a)
    {
        // Copies every field into a new instance; the prefab array and asset references are shared
        // with the source, not duplicated.
        SummonerElement s = ScriptableObject.CreateInstance(typeof(SummonerElement)) as SummonerElement;

        s.idSummoner = a.idSummoner;
        s.nomeSummoner = a.nomeSummoner;
        s.nomePlayer = a.nomePlayer;
        s.prefab = a.prefab;
        s.avatarBig = a.avatarBig;
        s.avatarSmall = a.avatarSmall;
        s.special = a.special;
        s.chargesForSpecial = a.chargesForSpecial;
        s.summonerXp = a.summonerXp;
        return s;
    }

    public void AddStoredInfo(StoredSummonerInfo storeInfo)
    {
        // A record for another summoner is ignored and xp stays as it was.
        if (idSummoner == storeInfo.id)
        {
            summonerXp = storeInfo.xp;
        }
    }

    public StoredSummonerInfo GetStoredInfo()
    {
        // Packs id, xp and player name; AddStoredInfo reads back only xp from such a record.
        return new StoredSummonerInfo()
        {
            id = idSummoner,
            xp = summonerXp,
            nome = nomePlayer
        };
    }
}
