// Who speaks in a dialogue (NotificationManager.ShowDialogue).
public enum Character
{
	ALLEN_TALKING,
	ALLEN_LAUGHING,
	MARS,
	DOMINATORE,
	RUOTA_DEGLI_ELEMENTI
}
