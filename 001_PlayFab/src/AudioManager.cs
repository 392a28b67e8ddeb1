using UnityEngine;

/// <summary>
/// The sound settings (music and effects, saved by SaveManager) and the end-of-match jingle.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance = null;

	[FMODUnity.EventRef]
	public string winJingle = "event:/Jingle/win";
	[FMODUnity.EventRef]
	public string loseJingle = "event:/Jingle/lose";

	// The winner of the last match ended, as given to EndMatch (0 before any).
	public int lastWinner;

	void Awake()
	{
		if (Instance != null)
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
		{
			Instance = null;
		}
	}

	public bool IsMusicEnabled()
	{
		return SaveManager.Instance.GetMusic();
	}

	public bool IsEffectEnabled()
	{
		return SaveManager.Instance.GetFx();
	}

	public void SwitchMusic()
	{
		bool on = !SaveManager.Instance.GetMusic();
		SaveManager.Instance.SetMusic(on);
		if (SoundManager.Instance != null)
		{
			if (on)
				SoundManager.Instance.EnableMusic();
			else
				SoundManager.Instance.DisableMusic();
		}
	}

	public void SwitchEffect()
	{
		SaveManager.Instance.SetFx(!SaveManager.Instance.GetFx());
	}

	/// <summary>
	/// The match is over: the winner is a side (Side.LEFT, 1, is the player). With effects on, the
	/// jingle of the result plays.
	/// </summary>
	public void EndMatch(int winner)
	{
		lastWinner = winner;
		string jingle = winner == (int)Side.LEFT ? winJingle : loseJingle;
		if (IsEffectEnabled() && !string.IsNullOrEmpty(jingle))
		{
			FMODUnity.RuntimeManager.CreateInstance(jingle).start();
		}
	}
}
