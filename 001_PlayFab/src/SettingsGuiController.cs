/*
 * Switches between the news and settings panels and toggles sound effects and music, keeping
 * button sprites in step with flags stored through SaveManager. ShowSettings reads the saved flags
 * each time; the press handlers flip sprite and flag together, and only music also calls
 * SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsGuiController : MonoBehaviour {

	public GameObject newsPanel;
	public GameObject settingsPanel;

	public Button buttonFX;
	public Button buttonMusic;

	public Sprite buttonOn;
	public Sprite buttonOff;

	public PopupGUIYesNo popupYesNo;

	// Use this for initialization
	void Start () {
		ShowSettings();
	}

	public void ShowNews() {
		newsPanel.SetActive(true);
		settingsPanel.SetActive(false);
	}

	public void ShowSettings() {
		newsPanel.SetActive(false);
		settingsPanel.SetActive(true);

		// Redrawn from saved state on every show, so the sprites match the flags each time the
		// panel opens.
		if(SaveManager.Instance.GetFx())
			buttonFX.GetComponent<Image>().sprite = buttonOn;
		else
			buttonFX.GetComponent<Image>().sprite = buttonOff;

		if(SaveManager.Instance.GetMusic())
			buttonMusic.GetComponent<Image>().sprite = buttonOn;
		else
			buttonMusic.GetComponent<Image>().sprite = buttonOff;
	}

	/// <summary>
	/// The current saved value picks the branch, e.g. FX on gives the off sprite and saves false.
	/// </summary>
	public void FxPressed() {
		if(SaveManager.Instance.GetFx()) {
			buttonFX.GetComponent<Image>().sprite = buttonOff;
			SaveManager.Instance.SetFx(false);
		} else {
			buttonFX.GetComponent<Image>().sprite = buttonOn;
			SaveManager.Instance.SetFx(true);
		}
	}

	public void AudioPressed() {
		if(SaveManager.Instance.GetMusic()) {
			buttonMusic.GetComponent<Image>().sprite = buttonOff;
			SoundManager.Instance.DisableMusic();
			SaveManager.Instance.SetMusic(false);
		} else {
			buttonMusic.GetComponent<Image>().sprite = buttonOn;
			SoundManager.Instance.EnableMusic();
			SaveManager.Instance.SetMusic(true);
		}
	}

	/// <summary>
	/// Hides the question and deactivates this whole settings object.
	/// </summary>
	public void BGPressed() {
		popupYesNo.Hide();
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Each handler removes both subscriptions, so one answer detaches the pair; a second call
	/// before answering adds a second copy of each.
	/// </summary>
	public void BackGroundPressed(string name) {
		popupYesNo.YESpressed += YesPressed;
		popupYesNo.NOpressed += NoPressed;
		popupYesNo.Show();
	}
	void YesPressed() {		
		popupYesNo.YESpressed -= YesPressed;
		popupYesNo.NOpressed -= NoPressed;
	}
	void NoPressed() {		
		popupYesNo.YESpressed -= YesPressed;
		popupYesNo.NOpressed -= NoPressed;
	}
}
