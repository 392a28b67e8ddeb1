using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The first scene's loader: creates the managers that outlive the scenes. First those that need
/// nothing from the server, PlayFabManager last (it logs in as it wakes); then, once PlayFabManager
/// has copied the user data into PlayerPrefs (or gone offline), those that read that data when they
/// wake. The intro's bar follows the steps; isActive tells the intro that everything is ready.
/// A manager that already exists (the scene loaded again) is not created twice.
/// </summary>
public class Initializer : MonoBehaviour
{
	public static Initializer Instance = null;

	[Tooltip("La schermata che mostra l'avanzamento; se vuota viene cercata nella scena")]
	public IntroSceneController introScene;

	[Header("Chest")]
	public int maxChestAllowed = 4;
	public int maxFreeChestAllowed = 1;

	// Managers that read nothing of the user data when they wake
	private static readonly Type[] beforeLogin = {
		typeof(SaveManager), typeof(ScenesManager), typeof(CSVReader), typeof(EconomyManager),
		typeof(NotificationManager), typeof(AnalyticsManager), typeof(AudioManager), typeof(SoundManager),
		typeof(QualityManager), typeof(PvpManager), typeof(InAppManager), typeof(PushService),
		typeof(HelpShiftManager), typeof(FacebookManager), typeof(PlayFabManager)
	};
	// Managers that read the user data (army, summoner, training, quests, chests) when they wake
	private static readonly Type[] afterLogin = {
		typeof(DeckManager), typeof(MatchManager), typeof(QuestManager), typeof(GameUtility), typeof(Network_MatchMaking)
	};
	// PlayFabManager's boot steps, as its progress counts them
	private static readonly string[] playFabSteps = { "login", "title data", "user data", "statistics" };

	// TrackProgress calls that fill the intro's bar (its maxProgressStep)
	private const int progressBarSteps = 15;

	private int stepsDone;
	private int progressReported;
	private bool activated = false;

	public bool isActive {
		get {
			return activated;
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	IEnumerator Start()
	{
		foreach (Type manager in beforeLogin)
		{
			Create(manager);
		}

		// Login, title data, user data (copied to PlayerPrefs), statistics
		int playFabDone = 0;
		while (PlayFabManager.Instance == null || !PlayFabManager.Instance.isActive)
		{
			if (PlayFabManager.Instance != null)
			{
				playFabDone = TrackPlayFab(playFabDone, Mathf.Min(PlayFabManager.Instance.progress, playFabSteps.Length));
			}
			yield return null;
		}
		TrackPlayFab(playFabDone, playFabSteps.Length);

		foreach (Type manager in afterLogin)
		{
			Create(manager);
		}

		// The chests are read from their tables and the saved slots
		while (GameUtility.chest == null || !GameUtility.chest.isActive)
		{
			yield return null;
		}

		activated = true;
		Debug.Log("Loading complete");
	}

	private void Create(Type manager)
	{
		if (FindObjectOfType(manager) == null)
		{
			// Made inactive so the inspector values are in place before the components wake
			GameObject go = new GameObject(manager.Name);
			go.SetActive(false);
			if (manager == typeof(GameUtility))
			{
				go.AddComponent<ColorUtility>();
				go.AddComponent<ElementUtility>();
				ChestUtility chest = go.AddComponent<ChestUtility>();
				chest.maxChestAllowed = maxChestAllowed;
				chest.maxFreeChestAllowed = maxFreeChestAllowed;
			}
			go.AddComponent(manager);
			if (manager == typeof(MatchManager))
				SetTrainingDecks(go.GetComponent<MatchManager>());
			go.SetActive(true);
		}
		Track(manager.Name);
	}

	// MatchManager's inspector list: the enemy deck of each training step that has one (Resources/Training/<step>).
	private static void SetTrainingDecks(MatchManager match)
	{
		for (int step = 0; step < PvpManager.Instance.numOfTrainingMatch; step++)
		{
			PedinaInfo[] deck = Resources.LoadAll<PedinaInfo>("Training/" + step);
			match.trainingDecks.Add(deck.Length > 0 ? new TrainingDeckElement { pedineList = new List<PedinaInfo>(deck) } : null);
		}
	}

	private int TrackPlayFab(int done, int reached)
	{
		for (; done < reached; done++)
		{
			PlayFabManager pfm = PlayFabManager.Instance;
			string step = playFabSteps[done];
			if (pfm.offlineMode)
				step += done == 0 ? " failed: offline mode" : done == 1 ? " (" + pfm.titleData.Count + " keys saved at the last login)" : " (offline: the copy on this device)";
			else if (done == 1 && pfm.titleData != null)
				step += " (" + pfm.titleData.Count + " keys)";
			else if (done == 2 && pfm.userData != null)
				step += " (" + pfm.userData.Count + " keys)";
			Track(step);
		}
		return done;
	}

	// One step done: the bar gets its share of the TrackProgress calls, so it is full at the last step
	private void Track(string step)
	{
		stepsDone++;
		int stepsTotal = beforeLogin.Length + playFabSteps.Length + afterLogin.Length;
		Debug.Log("Loading " + stepsDone + "/" + stepsTotal + ": " + step);

		if (introScene == null)
		{
			introScene = FindObjectOfType<IntroSceneController>();
		}
		int due = progressBarSteps * stepsDone / stepsTotal;
		for (; progressReported < due; progressReported++)
		{
			if (introScene != null)
			{
				introScene.TrackProgress();
			}
		}
	}
}
