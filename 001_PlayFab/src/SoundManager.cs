/*
 * Keeps one music player alive across scenes. A later copy destroys itself, and the surviving copy
 * creates its FMOD event instance once, then starts or stops it as music is switched.
 */
using UnityEngine;

/// <summary>
/// Plays the background music (an FMOD event) while music is enabled in the settings.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance = null;

	[FMODUnity.EventRef]
	public string musicEvent = "event:/Music/main_theme";

	public bool musicEnabled;
	private FMOD.Studio.EventInstance music;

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

	void Start()
	{
		if (SaveManager.Instance == null || SaveManager.Instance.GetMusic())
		{
			EnableMusic();
		}
	}

	void OnDestroy()
	{
		// The copy destroyed in Awake also gets here, and this guard stops it from turning off the
		// surviving copy's music.
		if (Instance != this)
			return;

		DisableMusic();
		Instance = null;
	}

	public void EnableMusic()
	{
		if (musicEnabled)
			return;

		musicEnabled = true;
		Debug.Log("Music on: " + musicEvent);
		if (string.IsNullOrEmpty(musicEvent))
			return;

		if (music == null)
		{
			music = FMODUnity.RuntimeManager.CreateInstance(musicEvent);
		}
		music.start();
	}

	public void DisableMusic()
	{
		if (musicEnabled)
			Debug.Log("Music off");
		musicEnabled = false;
		if (music != null)
		{
			music.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
		}
	}
}
