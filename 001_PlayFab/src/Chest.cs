using System.Collections.Generic;

/// <summary>
/// The content of an opened chest. A new Chest holds a WOODEN element, which is how an extraction
/// that gave nothing reads (PopupStoreOpenChest hides itself on it).
/// </summary>
public class Chest
{
	public ChestElement chestElement;
	public List<PedinaInfo> pedineList;
	public List<RuneElement> runeList;

	public Chest()
	{
		chestElement = new ChestElement();
		chestElement.chestType = ChestType.WOODEN;
		pedineList = new List<PedinaInfo>();
		runeList = new List<RuneElement>();
	}
}
