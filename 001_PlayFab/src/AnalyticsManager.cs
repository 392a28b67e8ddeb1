/*
 * Writes each tracked event to the log through one instance that persists across scene loads.
 * Completing a tutorial step also stores its number in SaveManager's analytics info, by loading
 * that info, replacing its tutorial value and saving it back.
 */
using UnityEngine;

/// <summary>
/// Tracks what the player does for the analytics service. The service is not here: each event is
/// written to the log ("name" or "name:value"), in order. The tutorial
/// step reached is also saved (analytics_info).
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
	public static AnalyticsManager Instance = null;

	void Awake()
	{
		// A later copy destroys its whole object, so the first instance stays registered.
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

	private void Track(string eventName, object value = null)
	{
		// With no value only the name is logged: Track("rating_no") gives "Analytics: rating_no",
		// while Track("tutorial_step_start", 3) gives "Analytics: tutorial_step_start:3".
		string tracked = value == null ? eventName : eventName + ":" + value;
		Debug.Log("Analytics: " + tracked);
	}

	#region TUTORIAL
	public void StartTutorialStep(int step)
	{
		Track("tutorial_step_start", step);
	}

	public void StartTutorialStep(TutorialSteps step)
	{
		Track("tutorial_step_start", step);
	}

	public void CompleteTutorialStep(int step)
	{
		Track("tutorial_step_complete", step);
		SaveTutorialStep(step);
	}

	public void CompleteTutorialStep(TutorialSteps step)
	{
		// The enum is logged by its member name, but its int is what gets saved.
		Track("tutorial_step_complete", step);
		SaveTutorialStep((int)step);
	}

	public void CompleteTutorial(string tutorialName)
	{
		Track("tutorial_complete", tutorialName);
	}

	public void TrackSkipTutorial(int part)
	{
		Track("tutorial_skip", part);
	}

	/// <summary>
	/// Keeps the step completed last.
	/// </summary>
	private void SaveTutorialStep(int step)
	{
		// Without a SaveManager the step is logged but not saved.
		if (SaveManager.Instance == null)
			return;

		// Only the tutorial value is changed before the info is saved back.
		AnalyticsInfoWrapper info = SaveManager.Instance.LoadAnalyticsInfo();
		info.tutorial = step;
		SaveManager.Instance.SaveAnalyticsInfo(info);
	}
	#endregion

	#region RATING
	public void TrackRatingOk(int stars)
	{
		Track("rating_ok", stars);
	}

	public void TrackRatingNo()
	{
		Track("rating_no");
	}

	public void TrackRatingLater()
	{
		Track("rating_later");
	}
	#endregion

	#region REWARDS AND FRIENDS
	public void TrackStartVideoReward(string buttonPosition)
	{
		Track("video_reward_start", buttonPosition);
	}

	public void TrackSuccesVideoReward(string buttonPosition)
	{
		Track("video_reward_success", buttonPosition);
	}

	public void TrackGetFreeChest()
	{
		Track("free_chest");
	}

	public void TrackAddFriend()
	{
		Track("friend_add");
	}

	public void DeleteFriend()
	{
		Track("friend_delete");
	}
	#endregion
}
