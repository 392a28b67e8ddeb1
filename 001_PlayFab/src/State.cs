// A state a unit can be in (PedinaCommon.currentStates).
public enum State
{
	SHIELD,
	IMMOBILIZED,
	HIBERNATE,
	RAGE,
	DRONE
}
