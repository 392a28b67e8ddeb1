using System;

//quest con il salvataggio dei dati aggiuntivi necessari...
[Serializable]
public class StoredQuestInfo
{
	public int id;
	public int indx;
	/// <summary>
	/// Empty by default, so the date fails to parse and the quest behaves as never completed.
	/// </summary>
	public string d;		//data ultimo completamento...
	public bool aW;			//award..

	public StoredQuestInfo()
	{
		id = 0;
		indx = 0;
		d = "";
		aW = false;
	}

	public StoredQuestInfo(StoredQuestInfo sqi)
	{
		id = sqi.id;
		indx = sqi.indx;
		d = sqi.d;
		aW = sqi.aW;
	}
}
