using System;
using System.Collections.Generic;
using UnityEngine;

//creating the elements themselves
[System.Serializable]
public class QuestElement : ScriptableObject
{

	public int idQuest;

	//prossimo match da giocare
	public System.Collections.Generic.List<int> listOfMatchId;
	public Sprite questImage;



	//info del boss
	public DropBossfightQuest.BossFightName bossfightName;
	public int idBossFight;

	//info della ragnaletta
	public ChestType chestType;
	public int runeNum;
	public Element typeOfRune;


	/// <summary>
	/// Index of the next match to play, saved with the quest state.
	/// </summary>
	[HideInInspector] public int latestMatchIndex;              //l'indice relativo al singolo match questo si salva nello stato della quest
	/// <summary>
	/// Completion time as text; it is parsed back with DateTime.TryParse, so it depends on the
	/// current culture's format.
	/// </summary>
	[HideInInspector] public string data;
	[HideInInspector] public bool awardEarned;


	//mi serve per dire se la quest è un episodio della timeline con le boss fight.. in questo caso devo tenere in conto uno stage in più quando raccolgo la ragnaletta.
	//numero di match = 1 BOSSFIGHT + X 
	//tale elemento sarà presente solo nelle quest del pallino che si ricorda la bosssfight..
	public int numberOfMatch
	{
		get
		{
			if(bossfightName == DropBossfightQuest.BossFightName.none)
			{
				return listOfMatchId.Count;
			}
			else
			{
				return listOfMatchId.Count + 1;
			}
		}
	}


	//controllo se è finita guardando se l'indice del match è minore dei match da giocare.
	public bool isQuestOver
	{
		get
		{
			// True once the index reaches numberOfMatch, including the boss stage when one is set.
			return latestMatchIndex >= numberOfMatch;
		}
	}


	//creo copia degli elementi di questo tipo
	public static QuestElement Clone(QuestElement element)
	{
		var m = CreateInstance(typeof(QuestElement)) as QuestElement;

		m.idQuest = element.idQuest;
		// The list is shared with the source and not copied, so editing the clone's list also
		// edits the original.
		m.listOfMatchId = element.listOfMatchId;
		m.questImage = element.questImage;
		m.bossfightName = element.bossfightName;
		m.idBossFight = element.idBossFight;
		m.chestType = element.chestType;
		m.runeNum = element.runeNum;
		m.typeOfRune = element.typeOfRune;
		m.latestMatchIndex = element.latestMatchIndex;
		m.data = element.data;
		m.awardEarned = element.awardEarned;
		return m;
	}


	//Metodi da usare da fuori...

	public void AddStoredInfo(StoredQuestInfo storedInfo)
	{
		this.latestMatchIndex = storedInfo.indx;
		this.data = storedInfo.d;
		this.awardEarned = storedInfo.aW;
	}


	/// <summary>
	/// Counterpart of AddStoredInfo for saving.
	/// </summary>
	public StoredQuestInfo GetStoredInfo()
	{
		StoredQuestInfo sqi = new StoredQuestInfo();
		sqi.id = this.idQuest;
		sqi.indx = this.latestMatchIndex;
		sqi.d = this.data;
		sqi.aW = this.awardEarned;
		return sqi;
	}
}
