// A board cell: x is the lane, y the column. (-1, -1) means "any". Equal when x and y are.
[System.Serializable]
public class Coordinate
{
	public int x;
	public int y;

	public Coordinate(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public override bool Equals(object obj)
	{
		Coordinate other = obj as Coordinate;
		return other != null && other.x == x && other.y == y;
	}

	public override int GetHashCode()
	{
		return x * 31 + y;
	}
}
