/*
 * Serializable record of one match for the match history: each side's summoner, name, trophies and
 * deck, plus the dropped chest, the trophy change and the result. SetDropForMatchLog builds a
 * record from a Drop. It takes the enemy side from the drop and the user's summoner and deck from
 * the DeckManager singleton, so DeckManager.Instance must be set. GetMatchLogFromObject makes a
 * new record with the same values.
 */
using UnityEngine;

[System.Serializable]
public class MatchLogObject
{
    public bool offline;
    public string matchData;
    public string enemyPlayfabId;
    public int enemySummonerId;
    public int enemySummonerLevel;
    public string enemyUsername;
    public int enemyTrophy;
    public MatchDeckLog enemyDeck;
    public int userSummonerId;
    public int userSummonerLevel;
    public string userName;
    public int userTrophy;
    public MatchDeckLog userDeck;
    public ChestType droppedChest;
    public int trophyWinLose;
    public int win;

    /// <summary>
    /// Defaults for a record with no match data: offline, summoner ids and levels of 1, a Common
    /// chest, and zeros or empty strings elsewhere.
    /// </summary>
    public MatchLogObject()
    {
        offline = true;
        matchData= string.Empty;
        enemyPlayfabId= string.Empty;
        enemySummonerId= 1;
        enemySummonerLevel= 1;
        enemyUsername= string.Empty;
        enemyTrophy= 0;
        enemyDeck= new MatchDeckLog();
        userSummonerId= 1;
        userSummonerLevel= 1;
        userName= string.Empty;
        userTrophy= 0;
        userDeck= new MatchDeckLog();
        droppedChest= ChestType.Common;
        trophyWinLose= 0;
        win= 0;
    }

    /// <summary>
    /// The match date is stored as text from its ToString, so its format follows that type's
    /// ToString. The enemy summoner level comes from the dropped deck, not the drop itself, and
    /// GetSelectedSummoner is called once for the id and again for the name.
    /// </summary>
    public static MatchLogObject SetDropForMatchLog(Drop matchDrop)
    {
        return new MatchLogObject
        {
            offline = matchDrop.offline,
            matchData = matchDrop.dateOfMatch.ToString(),
            enemyPlayfabId = matchDrop.enemyPlafabId,
            enemySummonerId = matchDrop.enemySummonerID,
            enemySummonerLevel = matchDrop.droppedEnemyDeck.summonerLevel,
            enemyUsername = matchDrop.enemyUsername,
            enemyTrophy = matchDrop.enemyTrophy,
            enemyDeck = new MatchDeckLog(matchDrop.droppedEnemyDeck.deck),
            userSummonerId = DeckManager.Instance.GetSelectedSummoner().idSummoner,
            userSummonerLevel = DeckManager.Instance.summonerLevel,
            userName = DeckManager.Instance.GetSelectedSummoner().nomePlayer,
            userTrophy = matchDrop.userTrophy,
            userDeck = new MatchDeckLog(DeckManager.Instance.GetAllArmyInDeck()),
            droppedChest = matchDrop.droppedChest,
            trophyWinLose = matchDrop.trophyWinLose,
            win = matchDrop.win
        };
    }

    /// <summary>
    /// Copies the scalar fields, but enemyDeck and userDeck are the same MatchDeckLog objects as in
    /// the source, so a change to a deck through either record affects both.
    /// </summary>
    public static MatchLogObject GetMatchLogFromObject(MatchLogObject matchLogObj)
    {
        return new MatchLogObject
        {
            offline = matchLogObj.offline,
            matchData = matchLogObj.matchData,
            enemyPlayfabId = matchLogObj.enemyPlayfabId,
            enemySummonerId = matchLogObj.enemySummonerId,
            enemySummonerLevel = matchLogObj.enemySummonerLevel,
            enemyUsername = matchLogObj.enemyUsername,
            enemyTrophy = matchLogObj.enemyTrophy,
            enemyDeck = matchLogObj.enemyDeck,

            userSummonerId = matchLogObj.userSummonerId,
            userSummonerLevel = matchLogObj.userSummonerLevel,
            userName = matchLogObj.userName,
            userTrophy = matchLogObj.userTrophy,
            userDeck = matchLogObj.userDeck,
            droppedChest = matchLogObj.droppedChest,
            trophyWinLose = matchLogObj.trophyWinLose,
            win = matchLogObj.win
        };
    }
}
