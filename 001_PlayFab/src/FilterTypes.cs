// The kind of a special action's target filter; ColorUtility picks its icon.
public enum FilterTypes
{
	Area_Damage,
	Attack_Buff,
	Damage,
	Heal,
	Immobilize,
	KnockBack,
	Revive,
	Shield,
	TargetNumber,
	Counter
}
