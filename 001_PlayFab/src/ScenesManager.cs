using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves between scenes. A scene can be given an option string (currentOptions) that the next
/// scene reads, e.g. the store tab to open. Restarting goes through the restart scene, whose
/// RestartGame object clears everything and loads the first scene again.
/// </summary>
public class ScenesManager : MonoBehaviour
{
	public static ScenesManager Instance = null;

	public const string FIRST_SCENE = "Intro_Scene";
	public const string RESTART_SCENE = "Restart_Scene";

	// The option given with the last scene loaded.
	public string currentOptions = string.Empty;

	[Tooltip("Durata della transizione animata, in secondi")]
	public float transitionTime = 0.5f;

	private bool inTransition;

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

	/// <summary>
	/// Replaces the current scene.
	/// </summary>
	public void LoadlLevel(string levelName, string options = "")
	{
		currentOptions = options;
		inTransition = false;
		SceneManager.LoadScene(levelName, LoadSceneMode.Single);
	}

	/// <summary>
	/// Loads a scene over the current one (e.g. the leaderboard); UnloadLevel closes it.
	/// </summary>
	public void LoadlLevelOverlay(string levelName, string options = "")
	{
		currentOptions = options;
		SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
	}

	/// <summary>
	/// Plays the transition, then replaces the scene; calls during a transition are ignored.
	/// </summary>
	public void LoadlLevelWithAnimation(string levelName)
	{
		if (inTransition)
			return;

		inTransition = true;
		StartCoroutine(LoadWithAnimation_CR(levelName));
	}

	IEnumerator LoadWithAnimation_CR(string levelName)
	{
		// Real time, so a paused game still changes scene.
		yield return new WaitForSecondsRealtime(transitionTime);
		LoadlLevel(levelName);
	}

	public void UnloadLevel(string levelName)
	{
		SceneManager.UnloadSceneAsync(levelName);
	}

	/// <summary>
	/// The scene loaded last in single mode (overlays do not count).
	/// </summary>
	public string GetCurrentLevelName()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// Leaves the current scene for the restart scene, which restarts the game.
	/// </summary>
	public void CleanSceneAndRestartGame()
	{
		StopAllCoroutines();
		inTransition = false;
		currentOptions = string.Empty;
		SceneManager.LoadScene(RESTART_SCENE, LoadSceneMode.Single);
	}

	/// <summary>
	/// Destroys every object, the persistent managers included (this one too), restores the time
	/// scale and loads the first scene, whose Initializer creates the managers again.
	/// </summary>
	public void CleanSceneAndRestartGame_FromRestartScene()
	{
		StopAllCoroutines();
		Time.timeScale = 1f;

		foreach (GameObject go in FindObjectsOfType<GameObject>())
		{
			if (go.transform.parent == null)
			{
				Destroy(go);
			}
		}

		SceneManager.LoadScene(FIRST_SCENE, LoadSceneMode.Single);
	}
}
