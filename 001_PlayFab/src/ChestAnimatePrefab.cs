using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The animated 3D chest shown on the chest panels, the chest popups and the rewards. It shows the
/// model of its chest type and plays its states on that model's Animator: entering closed or open,
/// closed, shaking (ready to open) and the tap that pops out the next item.
/// The tap clip ends with the "EndTapin" event of ChestCallback, which calls EndTapinAction; actions
/// queued with AddEvent run then, after the item has come out.
/// </summary>
public class ChestAnimatePrefab : MonoBehaviour {

	/// <summary>
	/// The model of one chest type; each model has its own Animator with the states below.
	/// </summary>
	[Serializable]
	public class ChestModel
	{
		public ChestType chestType;
		public GameObject model;
	}

	//stati dell'animator
	public const string ENTER_CLOSED = "EnterClosed";
	public const string ENTER_OPEN = "EnterOpen";
	public const string CLOSE = "Close";
	public const string SHAKE = "Shake";
	public const string TAPIN = "Tapin";
	public const string OPEN = "Open";

	public ChestModel[] models = new ChestModel[0];

	private ChestType chestType = ChestType.NONE;
	private Animator animator;
	private string currentState;

	// true when no opening animation (EnterOpen or Tapin) is running
	private bool animationEnded = true;
	private bool openingEntered;
	private List<Action> endTapinEvents = new List<Action>();

	void Awake()
	{
		if (animator == null)
		{
			SelectModel();
		}
	}

	/// <summary>
	/// An animator that is turned off forgets its state, so the last state is played again.
	/// </summary>
	void OnEnable()
	{
		if (currentState != null)
		{
			PlayState(currentState);
		}
	}

	/// <summary>
	/// Shows the model of that type (the first model when none matches) and keeps the state that was
	/// playing.
	/// </summary>
	public void SetChestType(ChestType chestType)
	{
		if (this.chestType == chestType && animator != null)
		{
			return;
		}
		this.chestType = chestType;
		SelectModel();
		if (currentState != null)
		{
			PlayState(currentState);
		}
	}

	/// <summary>
	/// The chest arrives closed, as a reward does.
	/// </summary>
	public void EnterClosed()
	{
		Play(ENTER_CLOSED);
	}

	/// <summary>
	/// The chest arrives and opens; it counts as an opening animation, so IsAnimationEnded is false
	/// until it ends.
	/// </summary>
	public void EnterOpen()
	{
		PlayOpening(ENTER_OPEN);
	}

	/// <summary>
	/// Closed and still: the chest cannot be opened yet. Calling it again does not restart it.
	/// </summary>
	public void Close()
	{
		if (currentState == CLOSE)
		{
			return;
		}
		Play(CLOSE);
	}

	/// <summary>
	/// Shakes: the chest can be opened. Callers repeat it on every refresh, so it does not restart.
	/// </summary>
	public void Shake()
	{
		if (currentState == SHAKE)
		{
			return;
		}
		Play(SHAKE);
	}

	/// <summary>
	/// A tap on the open chest: the next item comes out.
	/// </summary>
	public void Tapin()
	{
		PlayOpening(TAPIN);
	}

	public bool IsAnimationEnded()
	{
		return animationEnded;
	}

	/// <summary>
	/// Skips the running opening animation: the chest rests open and the end actions run now.
	/// </summary>
	public void EndTapinAnimation()
	{
		if (animationEnded)
		{
			return;
		}
		Play(OPEN);
	}

	/// <summary>
	/// End of the tap (the clip's event through ChestCallback, or a skip): runs the queued actions
	/// once.
	/// </summary>
	public void EndTapinAction()
	{
		if (animationEnded)
		{
			return;
		}
		animationEnded = true;
		currentState = OPEN;

		List<Action> events = new List<Action>(endTapinEvents);
		endTapinEvents.Clear();
		foreach (Action a in events)
		{
			a();
		}
	}

	/// <summary>
	/// Runs the action at the end of the running opening animation, or now when none is running.
	/// </summary>
	public void AddEvent(Action action)
	{
		if (action == null)
		{
			return;
		}
		if (animationEnded)
		{
			action();
			return;
		}
		endTapinEvents.Add(action);
	}

	/// <summary>
	/// Fallback for a clip without the end event: once the animator has entered the opening state and
	/// left it, the opening has ended.
	/// </summary>
	void Update()
	{
		if (animationEnded || animator == null || animator.runtimeAnimatorController == null)
		{
			return;
		}
		bool inOpening = animator.GetCurrentAnimatorStateInfo(0).IsName(currentState);
		if (inOpening)
		{
			openingEntered = true;
		}
		else if (openingEntered)
		{
			EndTapinAction();
		}
	}

	private void PlayOpening(string state)
	{
		Play(state);
		animationEnded = false;
		openingEntered = false;
		// Without an animator nothing can play, so the opening ends at once.
		if (animator == null || animator.runtimeAnimatorController == null)
		{
			EndTapinAction();
		}
	}

	private void Play(string state)
	{
		// Any new state ends a running opening first, so its queued actions are not lost.
		EndTapinAction();
		currentState = state;
		PlayState(state);
	}

	private void PlayState(string state)
	{
		if (animator == null)
		{
			SelectModel();
		}
		if (animator != null && animator.runtimeAnimatorController != null && animator.gameObject.activeInHierarchy)
		{
			animator.Play(state, 0, 0f);
		}
	}

	private void SelectModel()
	{
		GameObject selected = null;
		foreach (ChestModel m in models)
		{
			if (m != null && m.model != null && m.chestType == chestType)
			{
				selected = m.model;
				break;
			}
		}
		if (selected == null && models.Length > 0 && models[0] != null)
		{
			selected = models[0].model;
		}
		foreach (ChestModel m in models)
		{
			if (m != null && m.model != null)
			{
				m.model.SetActive(m.model == selected);
			}
		}

		// Without models the chest is a single model with its Animator below this object.
		animator = selected != null ? selected.GetComponentInChildren<Animator>(true) : GetComponentInChildren<Animator>(true);
	}
}
