// A unit's attribute (PedinaCommon.currentAttributes).
public enum PedinaAttribute
{
	ATTACK,
	HP,
	CURRENT_HP
}
