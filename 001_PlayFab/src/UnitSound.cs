// The sounds a unit plays (keys of PedinaCommon.sounds).
public enum UnitSound
{
	ENTRANCE,
	DEATH,
	IMMOBILIZE,
	HEAL,
	WALK,
	SPECIAL,
	ATTACK,
	SHIELD,
	BUFF,
	DEBUFF,
	SPECIAL_BUTTON
}
