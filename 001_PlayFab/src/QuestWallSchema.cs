using System;
using System.Collections.Generic;

//serializzo tali campi per capire le posizioni dei muri in questo match...
[Serializable]
public class QuestWallSchema
{
	public List<Coordinate> coordinate;

	public QuestWallSchema ()
	{
		coordinate = new List<Coordinate>();
	}

	/// <summary>
	/// Copies the coordinates so later changes to the board schema do not reach this wall schema.
	/// </summary>
	public QuestWallSchema(BoardSchema bs)
	{
		coordinate = new List<Coordinate>();
		foreach(var cor in bs.schema)
		{
			coordinate.Add(cor.coordinates);
		}
	}

	//conversione da boardSchema in wall schema appena preso dal database
	public static BoardSchema CovertToBoardSchema(QuestWallSchema wallSchema)
	{
		BoardSchema bs = UnityEngine.ScriptableObject.CreateInstance<BoardSchema>();
		bs.schema = wallSchema.coordinate.ConvertAll(c => new BoardBox { coordinates = c, stuff = UnityEngine.Resources.Load<UnityEngine.GameObject>("Board/Wall") });
		return bs;
	}
}
