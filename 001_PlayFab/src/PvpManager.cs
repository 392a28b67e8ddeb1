using UnityEngine;

/// <summary>
/// Settings of the player-versus-player side of the game that outlive the scenes.
/// </summary>
public class PvpManager : MonoBehaviour
{
	public static PvpManager Instance;

	/// <summary>
	/// Training matches to win before the training is over (MatchManager.trainingInfo.cm counts
	/// them; BoardSchemaUtility.GetTrainingSchema has a board for steps 0 to 5).
	/// </summary>
	public int numOfTrainingMatch = 6;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
