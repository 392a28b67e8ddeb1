using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using SmartLocalization;

/// <summary>
/// Everything the game tells the player over the scenes: dialogues with a speaking character, the
/// tutorial messages, short animated messages, timed notifications and the reward popup.
/// A dialogue or a tutorial message stays until the player taps it; then the events added to it run.
/// While a blocking one is shown, isBlocking keeps the cards from being dragged. Timings run on real
/// time, so they also work while the game is paused. Each message is written to the log.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	public static NotificationManager Instance = null;

	public delegate void EVENT();

	/// <summary>
	/// A dialogue or tutorial message on screen; AddEvent adds what runs when the player closes it.
	/// </summary>
	public class Notification
	{
		public string text;
		public Character character;
		public Side side;
		public bool blocking;
		public bool autoClose;
		public bool top;
		public bool keepOpen;
		public bool closed;
		internal float showAt;
		internal float closeAt = -1f;
		internal readonly List<EVENT> events = new List<EVENT>();

		public Notification AddEvent(EVENT e)
		{
			if (e != null)
				events.Add(e);
			return this;
		}
	}

	[Header("UI (creata se non assegnata)")]
	public GameObject dialoguePanel;
	public TextMeshProUGUI dialogueText;
	public TextMeshProUGUI dialogueCharacter;
	public Button dialogueButton;
	public GameObject tutorialPanel;
	public TextMeshProUGUI tutorialText;
	public Button tutorialButton;
	public TextMeshProUGUI messageText;
	public TextMeshProUGUI notificationText;
	public GameObject rewardPanel;
	public TextMeshProUGUI rewardText;
	public Button rewardButton;

	[Header("Tempi (secondi)")]
	public float messageTime = 2f;
	public float readingTimePerChar = 0.06f;
	public float minReadingTime = 2f;

	public Notification currentDialogue;
	public Notification currentTutorialMessage;

	private EVENT messageCallback;
	private float messageHideAt = -1f;
	private float notificationHideAt = -1f;

	public bool isBlocking
	{
		get
		{
			return (currentDialogue != null && currentDialogue.blocking)
				|| (currentTutorialMessage != null && currentTutorialMessage.blocking);
		}
	}

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
		BuildUI();
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	#region UI
	/// <summary>
	/// Creates, in plain form, the parts that were not assigned: a canvas with a dialogue box, a
	/// tutorial box, a message line, a notification line and a reward popup, all hidden.
	/// </summary>
	private void BuildUI()
	{
		Canvas canvas = GetComponentInChildren<Canvas>();
		if (canvas == null)
		{
			GameObject canvasGO = new GameObject("NotificationCanvas", typeof(RectTransform));
			canvasGO.transform.SetParent(transform, false);
			canvas = canvasGO.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			canvas.sortingOrder = 100;
		}
		Transform root = canvas.transform;

		if (dialoguePanel == null)
		{
			dialoguePanel = NewPanel(root, "Dialogue", out dialogueButton);
			dialogueCharacter = NewText(dialoguePanel.transform, "Character");
			dialogueText = NewText(dialoguePanel.transform, "Text");
		}
		if (tutorialPanel == null)
		{
			tutorialPanel = NewPanel(root, "TutorialMessage", out tutorialButton);
			tutorialText = NewText(tutorialPanel.transform, "Text");
		}
		if (messageText == null)
		{
			messageText = NewText(root, "Message");
			messageText.gameObject.SetActive(false);
		}
		if (notificationText == null)
		{
			notificationText = NewText(root, "Notification");
			notificationText.gameObject.SetActive(false);
		}
		if (rewardPanel == null)
		{
			rewardPanel = NewPanel(root, "Reward", out rewardButton);
			rewardText = NewText(rewardPanel.transform, "Amount");
		}

		dialogueButton.onClick.AddListener(DialogueTapped);
		tutorialButton.onClick.AddListener(TutorialMessageTapped);
		rewardButton.onClick.AddListener(HideRewardPopup);
	}

	private GameObject NewPanel(Transform parent, string name, out Button button)
	{
		GameObject panel = new GameObject(name, typeof(RectTransform));
		panel.transform.SetParent(parent, false);
		panel.AddComponent<Image>();
		button = panel.AddComponent<Button>();
		panel.SetActive(false);
		return panel;
	}

	private TextMeshProUGUI NewText(Transform parent, string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go.AddComponent<TextMeshProUGUI>();
	}
	#endregion

	void Update()
	{
		float now = Time.unscaledTime;

		if (currentTutorialMessage != null && !tutorialPanel.activeSelf && now >= currentTutorialMessage.showAt)
		{
			tutorialPanel.SetActive(true);
		}
		if (currentDialogue != null && currentDialogue.closeAt >= 0f && now >= currentDialogue.closeAt)
		{
			CloseDialogue(true);
		}
		if (messageHideAt >= 0f && now >= messageHideAt)
		{
			HideMessage();
		}
		if (notificationHideAt >= 0f && now >= notificationHideAt)
		{
			notificationHideAt = -1f;
			notificationText.gameObject.SetActive(false);
		}
	}

	#region DIALOGUE
	/// <summary>
	/// A character's line. blocking: the board takes no input while it is shown; autoClose: it closes
	/// by itself after a reading time instead of waiting for a tap; top: the box is at the top of the
	/// screen, leaving the lower part visible. A new dialogue replaces the one shown.
	/// </summary>
	public Notification ShowDialogue(string text, Character character, Side side, bool blocking = true, bool autoClose = false, bool top = false)
	{
		return OpenDialogue(text, character, side, blocking, autoClose, top, false);
	}

	/// <summary>
	/// The same dialogue, with keepOpen: the box stays on screen after the tap, for the line that
	/// follows (it goes with the next dialogue or ForceExitDialogue).
	/// </summary>
	public Notification ShowDialogue2(string text, Character character, Side side, bool blocking, bool autoClose, bool keepOpen, bool top)
	{
		return OpenDialogue(text, character, side, blocking, autoClose, top, keepOpen);
	}

	private Notification OpenDialogue(string text, Character character, Side side, bool blocking, bool autoClose, bool top, bool keepOpen)
	{
		Notification dialogue = new Notification();
		dialogue.text = text;
		dialogue.character = character;
		dialogue.side = side;
		dialogue.blocking = blocking;
		dialogue.autoClose = autoClose;
		dialogue.top = top;
		dialogue.keepOpen = keepOpen;
		if (autoClose)
		{
			dialogue.closeAt = Time.unscaledTime + Mathf.Max(minReadingTime, text.Length * readingTimePerChar);
		}
		currentDialogue = dialogue;

		dialogueText.text = text;
		dialogueCharacter.text = character.ToString();
		RectTransform box = dialoguePanel.GetComponent<RectTransform>();
		box.anchorMin = new Vector2(0f, top ? 0.7f : 0f);
		box.anchorMax = new Vector2(1f, top ? 1f : 0.3f);
		// The speaker stands on his side of the box.
		RectTransform speaker = dialogueCharacter.GetComponent<RectTransform>();
		speaker.anchorMin = new Vector2(side == Side.LEFT ? 0f : 0.7f, 0f);
		speaker.anchorMax = new Vector2(side == Side.LEFT ? 0.3f : 1f, 1f);
		dialoguePanel.SetActive(true);
		return dialogue;
	}

	/// <summary>
	/// The player's tap on the dialogue box.
	/// </summary>
	public void DialogueTapped()
	{
		CloseDialogue(true);
	}

	private void CloseDialogue(bool runEvents)
	{
		Notification dialogue = currentDialogue;
		if (dialogue == null)
			return;

		currentDialogue = null;
		dialogue.closed = true;
		if (!dialogue.keepOpen || !runEvents)
		{
			dialoguePanel.SetActive(false);
		}
		if (runEvents)
		{
			Run(dialogue.events);
		}
	}

	/// <summary>
	/// Closes the dialogue and the tutorial message without running their events.
	/// </summary>
	public void ForceExitDialogue()
	{
		CloseDialogue(false);
		dialoguePanel.SetActive(false);
		CloseTutorialMessage(false);
	}

	/// <summary>
	/// Forgets the events of what is shown, so closing it continues nothing.
	/// </summary>
	public void ResetEvents()
	{
		if (currentDialogue != null)
			currentDialogue.events.Clear();
		if (currentTutorialMessage != null)
			currentTutorialMessage.events.Clear();
		messageCallback = null;
	}

	private void Run(List<EVENT> events)
	{
		// A copy: an event may show the next dialogue.
		foreach (EVENT e in events.ToArray())
		{
			e();
		}
	}
	#endregion

	#region TUTORIAL MESSAGE
	/// <summary>
	/// A tutorial hint that appears after delay seconds and stays until tapped; a blocking one keeps
	/// the board from taking input meanwhile.
	/// </summary>
	public Notification ShowTutorialMessage(string text, float delay, bool blocking = true)
	{
		Notification message = new Notification();
		message.text = text;
		message.blocking = blocking;
		message.showAt = Time.unscaledTime + delay;
		currentTutorialMessage = message;

		tutorialText.text = text;
		tutorialPanel.SetActive(delay <= 0f);
		return message;
	}

	public void TutorialMessageTapped()
	{
		CloseTutorialMessage(true);
	}

	private void CloseTutorialMessage(bool runEvents)
	{
		Notification message = currentTutorialMessage;
		tutorialPanel.SetActive(false);
		if (message == null)
			return;

		currentTutorialMessage = null;
		message.closed = true;
		if (runEvents)
		{
			Run(message.events);
		}
	}
	#endregion

	#region MESSAGES
	/// <summary>
	/// A short message that pops up and goes after messageTime seconds.
	/// </summary>
	public void ShowMessageWithAnimation(string text)
	{
		ShowMessage(text, Color.white, null);
	}

	public void ShowMessageWithAnimation(string text, Color color)
	{
		ShowMessage(text, color, null);
	}

	/// <summary>
	/// The callback runs when the message goes.
	/// </summary>
	public void ShowMessageWithAnimation(string text, EVENT callback)
	{
		ShowMessage(text, Color.white, callback);
	}

	private void ShowMessage(string text, Color color, EVENT callback)
	{
		// A message shown over another ends the first one.
		if (messageHideAt >= 0f)
		{
			HideMessage();
		}

		Record(text);
		messageText.text = text;
		messageText.color = color;
		messageText.gameObject.SetActive(true);
		messageText.transform.DOKill();
		messageText.transform.localScale = Vector3.one * 1.3f;
		messageText.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
		messageCallback = callback;
		messageHideAt = Time.unscaledTime + messageTime;
	}

	private void HideMessage()
	{
		messageHideAt = -1f;
		messageText.gameObject.SetActive(false);
		EVENT callback = messageCallback;
		messageCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// A notification shown for the given seconds.
	/// </summary>
	public void ShowNotificationMessage(string text, float seconds)
	{
		Record(text);
		notificationText.text = text;
		notificationText.gameObject.SetActive(true);
		notificationHideAt = Time.unscaledTime + seconds;
	}

	/// <summary>
	/// Not enough money for what was asked: hard money (gems) or soft money (coins).
	/// </summary>
	public void ShowNotificationEmptyMoney(bool hardMoney)
	{
		ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue(hardMoney ? "NOTIFICATION_NO_HARD_MONEY" : "NOTIFICATION_NO_SOFT_MONEY"), Color.red);
	}

	/// <summary>
	/// Cards or runes are missing for an evolution.
	/// </summary>
	public void ShowNotificationMissing()
	{
		ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("NOTIFICATION_EVOLUTION_MISSING"), Color.red);
	}

	private void Record(string text)
	{
		Debug.Log("Message: " + text);
	}
	#endregion

	#region REWARD
	/// <summary>
	/// The popup with the soft money just received; a tap closes it.
	/// </summary>
	public void ShowVideoRewardPopup(int amount)
	{
		rewardText.text = "+" + amount;
		rewardPanel.SetActive(true);
	}

	public void HideRewardPopup()
	{
		rewardPanel.SetActive(false);
	}
	#endregion
}
