// One highlight of a special's preview: the cell it touches (null: the summoner of that side), what it
// does there, by how much.
public class SpecialFilterPair
{
	public WayPointScript wp;
	public FilterTypes filterType;
	public int value;
	public Side side;

	public SpecialFilterPair(WayPointScript wp, FilterTypes filterType, int value, Side side)
	{
		this.wp = wp;
		this.filterType = filterType;
		this.value = value;
		this.side = side;
	}
}
