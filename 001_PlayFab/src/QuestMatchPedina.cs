using System;

[Serializable]
public class QuestMatchPedina
{
	public int id;		//id della pedina
	public Breed breed;         
	public Element element;
	public int level;
	public int customId;

	public int ordataNum;				//id 0, 1 o 2 per la pedina ordata...
	public bool isSupport;				//solamente per la specifica ORDE
	public Coordinate spawnPosition;	//posizione nella quale spawna la pedina ordata.

	public QuestMatchPedina()
	{
		//nothing
	}

	/// <summary>
	/// Normal-match piece: customId -1, wave 0, no support flag.
	/// </summary>
	public QuestMatchPedina(int idPedina , Breed razzaPedina, Element elementoPedina, int levelPedina)
	{
		id = idPedina;
		breed = razzaPedina;
		element = elementoPedina;
		level = levelPedina;
		customId = -1;
	}

	public QuestMatchPedina(int idPedina , Breed razzaPedina, Element elementoPedina, int levelPedina, int ordata,  bool support, Coordinate position, int idCustom = -1)
	{
		id = idPedina;
		breed = razzaPedina;
		element = elementoPedina;
		level = levelPedina;
		ordataNum = ordata;
		isSupport = support;
		spawnPosition = position;
		customId = idCustom;
	}


	//crea ID custom di pedina...
	public static string CreateCustomId(QuestMatchPedina pedina)
	{
		return string.Format("id{0}_b{1}_e{2}_l{3}_o{4}_s{5}_spx{6}_spy{7}", pedina.id, pedina.breed, pedina.element, pedina.level, pedina.ordataNum, pedina.isSupport, pedina.spawnPosition.x, pedina.spawnPosition.y);
	}
}
