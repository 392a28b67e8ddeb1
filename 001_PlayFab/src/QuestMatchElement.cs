using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class QuestMatchElement : ScriptableObject
{
	//da usare per prendere il match dalla lista
	public int idMatch;

	public QuestWallSchema walls;
	public QuestMatchDeck deck;

	//***** tipo drop *****
	public DropElementQuest drop;
	/// <summary>
	/// Only one of the two drop fields applies, depending on matchType.
	/// </summary>
	public DropOrdeQuest dropOrde;


	//pedina da wallettare, valori fissi per ogni squadra
	public int idPedina;		
	public Breed pBreed;
	public Element pElement;


	public Type matchType;
	public enum Type		//tipo di match che sto per giocare
	{
		ELEMENT = 1,
		ORDE = 2,
		NORMAL = 3
	};



	//creo copia degli elementi di questo tipo, penso debba andarmi bene anche per gli altri a meno di aggiustamenti fini.
	public static QuestMatchElement Clone(QuestMatchElement element)
	{
		var m = CreateInstance(typeof(QuestMatchElement)) as QuestMatchElement;

		m.idMatch = element.idMatch;
		m.walls = element.walls;
		// The deck and walls are shared with the source, not copied.
		m.deck = element.deck;
		m.drop = element.drop;
		m.dropOrde = element.dropOrde;
		m.idPedina = element.idPedina;
		m.matchType = element.matchType;
		m.pBreed = element.pBreed;
		m.pElement = element.pElement;
		return m;
	}

	//questa funzione mi aiuta a fare un deck enemy prima di andare nel match manager a fare secondo casino...
	public static DeckEnemy PrepareEnemyDeck(QuestMatchDeck qmDeck, Type matchType)
	{
		List<PedinaInfo> pedine = new List<PedinaInfo>();
		foreach(QuestMatchPedina pawn in qmDeck.pedine)
		{
			// Works on the clone returned from DeckManager, so levelling it does not affect the
			// stored army.
			PedinaInfo pi = DeckManager.Instance.GetArmyCloneByCharacterId(pawn.id);
			pi.UpgradeToLevel(pawn.level);
			pi.customId = pawn.customId;
			pedine.Add(pi);
		}

		DeckEnemy deckEnemy = new DeckEnemy(pedine);
		deckEnemy.summonerLevel = qmDeck.levelSummoner;

		return deckEnemy;
	}

	/// <summary>
	/// The list is new but the pieces are the same objects as in the deck.
	/// </summary>
	public static List<QuestMatchPedina> PrepareEnemyDeckOrde(QuestMatchDeck qmDeck)
	{
		List<QuestMatchPedina> pedine = new List<QuestMatchPedina>();
		foreach(QuestMatchPedina pawn in qmDeck.pedine)
		{
			pedine.Add(pawn);
		}

		return pedine;
	}
}
