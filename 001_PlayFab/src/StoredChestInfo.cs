using System;

/// <summary>
/// One saved chest slot (see ChestUtility): data is the start of its countdown (empty while idle),
/// ready means it can be opened, arena is the arena it was won in (0 for free chests) and dataWin
/// the time it was won, which orders the slots.
/// </summary>
[Serializable]
public class StoredChestInfo
{
	public ChestType ctype;
	public string data;
	public bool ready;
	public int arena;
	public string dataWin;
	public bool isNew;

	public StoredChestInfo()
	{
		ctype = ChestType.NONE;
		data = string.Empty;
		ready = false;
		arena = 0;
		dataWin = string.Empty;
		isNew = false;
	}

	/// <summary>
	/// A free chest: it belongs to no arena and is not ordered by a win time.
	/// </summary>
	public StoredChestInfo(ChestType ctype, string data, bool ready) : this(ctype, data, ready, 0, string.Empty)
	{
	}

	public StoredChestInfo(ChestType ctype, string data, bool ready, int arena, string dataWin)
	{
		this.ctype = ctype;
		this.data = data;
		this.ready = ready;
		this.arena = arena;
		this.dataWin = dataWin;
		this.isNew = false;
	}
}
