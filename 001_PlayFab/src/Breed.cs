// A unit's race. Its int is FMOD's "Character" parameter (TutorialManager_1: GOBLIN 0, FAMILIAR 3, ONI 4),
// and its name builds Resources paths in title case (Controllers/Goblin_OverrideController).
public enum Breed
{
	GOBLIN = 0,
	ONRYO = 1,
	GOLEM = 2,
	FAMILIAR = 3,
	ONI = 4,
	DAIPAN = 5,
	RAVEN = 6,
	SEEPIT = 7,
	DARKELF = 8,
	MOLOK = 9,
	WHISPER = 10,
	WALL = 11,
	DRAGOON = 12,
	KARROSH = 13,
	DENYA = 14,
	DOMINATORE = 15,
	BULLET = 16,
	SEISHIN = 17,
	SIGFRID = 18,
	DENEB = 19,
	CODY = 20,
	BARON = 21,
	AYA = 22,
	KORN = 23
}
