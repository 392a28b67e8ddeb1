// A buff on a unit's attribute: how much it added and for how many more turns (PedinaCommon.BuffDebuffCheck).
public class AttributeIncrement
{
	public PedinaAttribute attribute;
	int val;
	int duration;

	public void SetVal(int v) { val = v; }
	public int GetVal() { return val; }
	public void SetDuration(int d) { duration = d; }
	public int GetDuration() { return duration; }
	public void DecreaseDuration() { duration--; }
}
