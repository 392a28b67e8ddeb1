/*
 * Serializable enemy deck for a quest match: the summoner's id and level and a list of pawns. The
 * empty and two-argument constructors leave the pawn list null. The other two constructors build a
 * new list, either from PedinaInfo entries or by copying each QuestMatchPedina into a new object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//serializzo la classe per le info sul deck e sulle pedine che devo andare ad usare per constuire il match

[Serializable]
public class QuestMatchDeck
{
	public int idSummoner;
	public int levelSummoner;
	public List<QuestMatchPedina> pedine;

	public QuestMatchDeck()
	{
		//nothing
	}

	/// <summary>
	/// pedine is not created here, so callers must set it before reading it.
	/// </summary>
	public QuestMatchDeck(int summonerId , int summonerLevel)
	{
		idSummoner = summonerId;
		levelSummoner = summonerLevel;
	}

	public QuestMatchDeck(int summonerId , int summonerLevel , List<PedinaInfo> pedineList)
	{
		idSummoner = summonerId;
		levelSummoner = summonerLevel;

		pedine = new List<QuestMatchPedina>();
		foreach(PedinaInfo p in pedineList)
		{
			// Takes the level from realLevel; this constructor sets customId to -1 and leaves the
			// horde fields at their defaults.
			QuestMatchPedina questPedina = new QuestMatchPedina(p.characterId, p.breed, p.element, p.realLevel);
			pedine.Add(questPedina);
		}
	}

	public QuestMatchDeck(int summonerId, int summonerLevel, List<QuestMatchPedina> pedineList)
	{
		idSummoner = summonerId;
		levelSummoner = summonerLevel;
		
		pedine = new List<QuestMatchPedina>();
		foreach(QuestMatchPedina pedina in pedineList)
		{
			// Every field, customId included, goes into a new pawn, so the deck holds its own pawn
			// objects and not those of the source list.
			QuestMatchPedina questPedina = new QuestMatchPedina(pedina.id, pedina.breed, pedina.element, pedina.level
			                                                    , pedina.ordataNum, pedina.isSupport, pedina.spawnPosition, pedina.customId);
			pedine.Add(questPedina);
		}
	}

	

}
