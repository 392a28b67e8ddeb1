using System;

/// <summary>
/// What a match is about and what it gave: set before the match (enemy, its deck, the reward on
/// offer) and completed at its end (win, trophies). win is 1 for a win, -1 for a loss and 0 while
/// there is no result, which is also what an empty drop means.
/// </summary>
[Serializable]
public class Drop
{
	public int win;
	public int droppedSoftMoney;
	public int droppedHardMoney;
	public int trophyWinLose;
	public ChestType droppedChest;

	//tipo di partita
	public bool training;
	public bool friend;
	public bool offline;
	public DateTime dateOfMatch;

	//avversario
	public string enemyPlafabId;
	public int enemySummonerID;
	public DeckEnemy droppedEnemyDeck;
	public string enemyUsername;
	public int enemyTrophy;

	public int userTrophy;
	// A quest match's walls, placed instead of the arena's board schema.
	public QuestWallSchema walls;

	public Drop()
	{
		win = 0;
		droppedSoftMoney = 0;
		droppedHardMoney = 0;
		trophyWinLose = 0;
		droppedChest = ChestType.NONE;
		training = false;
		friend = false;
		offline = false;
		dateOfMatch = DateTime.Now;
		enemyPlafabId = string.Empty;
		// Summoner ids start at 1, as in the match log.
		enemySummonerID = 1;
		droppedEnemyDeck = new DeckEnemy();
		enemyUsername = string.Empty;
		enemyTrophy = 0;
		userTrophy = 0;
	}
}
