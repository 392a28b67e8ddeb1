// A state on a unit: the turns it has left and the effect that shows it.
public class StatePair
{
	public int duration;
	public StateEffect stateEffect;

	public StatePair(int duration, StateEffect stateEffect)
	{
		this.duration = duration;
		this.stateEffect = stateEffect;
	}
}
