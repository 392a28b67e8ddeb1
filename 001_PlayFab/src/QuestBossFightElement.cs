/*
 * Holds the settings of one boss-fight match as a ScriptableObject: walls, summoner health, enemy
 * deck, drop, special and a pawn given by id, breed and element. Clone copies the fields one by
 * one into a new instance, and PrepareEnemyDeck numbers an enemy deck's pawns.
 */
using System;
using UnityEngine;

[System.Serializable]
public class QuestBossFightElement : ScriptableObject
{
	public int idMatch;
	public DropBossfightQuest.BossFightName bossFightName;
	public DropBossfightQuest.Difficulty difficulty;
	public QuestWallSchema walls;
	public int summonerHealt;
	public QuestMatchDeck deck;
	public DropBossfightQuest drop;
	public SummonerSpecial.Name special;
	public int idPedina;
	public Breed pBreed;
	public Element pElement;


	//creo copia degli elementi di questo tipo
	public static QuestBossFightElement Clone(QuestBossFightElement element)
	{
		// The copy shares the walls and deck objects with the source, so editing them through
		// either instance changes both.
		var m = CreateInstance(typeof(QuestBossFightElement)) as QuestBossFightElement;
		m.idMatch = element.idMatch;
		m.bossFightName = element.bossFightName;
		m.difficulty = element.difficulty;
		m.walls = element.walls;
		m.summonerHealt = element.summonerHealt;
		m.drop = element.drop;
		m.deck = element.deck;
		m.idPedina = element.idPedina;
		m.special = element.special;
		m.pBreed = element.pBreed;
		m.pElement = element.pElement;
		return m;
	}






	/// <summary>
	/// Numbers the pawns 1, 2, ... The deck is changed in place and returned.
	/// </summary>
	public static DeckEnemy PrepareEnemyDeck(DeckEnemy bfDeck)
	{
		int customId = 1;
		foreach(var pedina in bfDeck.deck)
		{
			// Post-increment gives the first pawn 1 and the next 2; an empty deck comes back
			// unchanged.
			pedina.customId = customId++;
		}

		return bfDeck;
	}
}
