/*
 * Runs the match overlay through the static Instance, which the latest Awake sets. Every UI
 * reference is checked for null before use, so a scene can wire only some of them and the other
 * calls then do nothing. Timers use Invoke and a coroutine, and a repeated call restarts a pending
 * Invoke rather than adding a second one. Banner fades are DOTween tweens that are killed before
 * each new banner starts.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match scene's overlay: the intro with both summoners, the turn banners, the touch blocker,
/// the leave-game window, the special's description popup and the info tab of a special in use.
/// </summary>
public class ManagerUI : MonoBehaviour
{
	public static ManagerUI Instance;

	[Header("Intro")]
	public GameObject introPanel;
	public Image introLeftAvatar, introRightAvatar;
	public TextMeshProUGUI introLeftName, introRightName;
	public float introTime = 2f;

	[Header("Match GUI")]
	public CanvasGroup matchGUI;
	public GameObject touchBlocker;
	public TextMeshProUGUI scritte;
	public GameObject leaveGameWindow;

	[Header("Specials")]
	public GameObject superTecnicaPopUp;
	public TextMeshProUGUI superTecnicaTitle, superTecnicaDesc;
	public GameObject infoTab;
	public TextMeshProUGUI infoTabText;
	public Image infoTabAvatar;

	// The tutorial keeps the player from ending the phase while it is set.
	public bool cannotPass;
	internal bool touchBlocked;
	internal List<SuperTecnicaInfo> superTecnicaRows = new List<SuperTecnicaInfo>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the intro for introTime seconds if its panel exists, and fades the match GUI in at
	/// once. The name parameters come right before left, which is the reverse of the avatar order.
	/// </summary>
	public void startGame(Sprite leftAvatar, Sprite rightAvatar, string rightName, string leftName)
	{
		if (introLeftAvatar != null) introLeftAvatar.sprite = leftAvatar;
		if (introRightAvatar != null) introRightAvatar.sprite = rightAvatar;
		if (introLeftName != null) introLeftName.text = leftName;
		if (introRightName != null) introRightName.text = rightName;
		if (introPanel != null)
		{
			introPanel.SetActive(true);
			StartCoroutine(HideIntro_CR());
		}
		GUIEntrance();
	}

	IEnumerator HideIntro_CR()
	{
		yield return new WaitForSeconds(introTime);
		introPanel.SetActive(false);
	}

	/// <summary>
	/// CancelInvoke first makes each call restart the timer: DontTouchForTime(2) followed half a
	/// second later by DontTouchForTime(1) releases at 1.5 s, not 2 s. DontTouch on its own cancels
	/// nothing, so a pending timed release still lifts a block that DontTouch sets.
	/// </summary>
	public void DontTouchForTime(float time)
	{
		DontTouch();
		CancelInvoke("CanTouch");
		Invoke("CanTouch", time);
	}

	public void DontTouch()
	{
		touchBlocked = true;
		if (touchBlocker != null) touchBlocker.SetActive(true);
	}

	public void CanTouch()
	{
		touchBlocked = false;
		if (touchBlocker != null) touchBlocker.SetActive(false);
	}

	public void ShowYourTurn(bool showText)
	{
		ShowBanner(showText ? LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT_YOUR_TURN") : string.Empty);
	}

	public void ShowEnemyTurn()
	{
		ShowBanner(LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT"));
	}

	void ShowBanner(string text)
	{
		if (scritte == null)
			return;
		// DOKill stops the previous banner's fades, so a new banner starts fresh. It fades in over
		// 0.2 s, then fades out over 0.3 s starting 1.5 s later. Empty text hides the label.
		scritte.DOKill();
		scritte.text = text;
		scritte.gameObject.SetActive(text != string.Empty);
		scritte.DOFade(1, 0.2f);
		scritte.DOFade(0, 0.3f).SetDelay(1.5f);
	}

	public void GUIEntrance()
	{
		if (matchGUI == null)
			return;
		matchGUI.gameObject.SetActive(true);
		matchGUI.DOFade(1, 0.5f);
	}

	public void HideGUI()
	{
		HideSuperTecnicaPopUp();
		if (matchGUI != null)
			matchGUI.gameObject.SetActive(false);
	}

	public void ShowLeaveGameWindow()
	{
		if (leaveGameWindow != null) leaveGameWindow.SetActive(true);
	}

	public void HideLeaveGameWindow()
	{
		if (leaveGameWindow != null) leaveGameWindow.SetActive(false);
	}

	public void ShowSuperTecnicaPopUp(UnitSpecialAbility ability)
	{
		// The new rows replace the old list, and HideSuperTecnicaPopUp swaps in an empty list, so
		// these methods never leave the field null.
		superTecnicaRows = ability.AssignCardInfo();
		if (superTecnicaTitle != null) superTecnicaTitle.text = ability.GetName(ability.pedina.info.breed);
		if (superTecnicaDesc != null) superTecnicaDesc.text = ability.GetDesc(ability.pedina.info.breed);
		if (superTecnicaPopUp != null) superTecnicaPopUp.SetActive(true);
	}

	public void HideSuperTecnicaPopUp()
	{
		superTecnicaRows = new List<SuperTecnicaInfo>();
		if (superTecnicaPopUp != null) superTecnicaPopUp.SetActive(false);
	}

	// The name of a special in use, with the avatar of who uses it, on that side's edge.
	public void ShowInfoTab(string text, Sprite avatar, Side side)
	{
		if (infoTab == null)
			return;
		if (infoTabText != null) infoTabText.text = text;
		if (infoTabAvatar != null) infoTabAvatar.sprite = avatar;
		// The x scale is side's numeric value, so Side's underlying values decide how the tab is
		// flipped or stretched.
		infoTab.transform.localScale = new Vector3((int)side, 1, 1);
		infoTab.SetActive(true);
		// Cancelling first means the tab hides two seconds after the latest call.
		CancelInvoke("HideInfoTab");
		Invoke("HideInfoTab", 2f);
	}

	void HideInfoTab()
	{
		infoTab.SetActive(false);
	}
}
