/*
 * Builds the settings popup and its sub-popups in code on the given canvas, and returns the
 * PopupSettings. Tap makes each clickable control with an Image and a listener, and each toggle
 * passes that same Image and a Text label under it to SettingsOptions. The panels start hidden and
 * are shown by the popup's methods. The debug console is made at the scene root, outside the
 * canvas.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part for Home_Scene's settings: the settings button, the popup (SettingsOptions: sound, push,
// accounts, quality, language, name, help pages, tutorial, coupon, and the older sound panel of
// SettingsGuiController), its name and language popups, and the debug console.
public static class SettingsPopup
{
	static Button Tap(string name, Transform parent, UnityEngine.Events.UnityAction call)
	{
		Button button = MatchScene.Ui<Button>(name, parent);
		// The Image gives the button a Graphic for pointer hits, and it is the image that
		// SettingsOptions' fields read back through GetComponent.
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(call);
		return button;
	}

	static TextMeshProUGUI Label(string name, Transform parent)
	{
		return MatchScene.Ui<TextMeshProUGUI>(name, parent);
	}

	public static PopupSettings Build(Transform canvas)
	{
		// The popup component stays on an active object; only its Settings, ChangeName and
		// ChangeLanguage panels are hidden.
		PopupSettings popup = MatchScene.Ui<PopupSettings>("PopupSettings", canvas);
		Tap("SettingsButton", canvas, popup.ShowPopupSettings);

		popup.popupSettings = MatchScene.Make("Settings", popup.transform);
		popup.popupSettings.SetActive(false);
		popup.popupSettings.AddComponent<ScrollRect>();
		Transform panel = popup.popupSettings.transform;
		SettingsOptions options = panel.gameObject.AddComponent<SettingsOptions>();
		Tap("Close", panel, popup.HidePopupSettings);
		options.musicImage = Tap("Music", panel, options.SwitchMusicSetting).GetComponent<Image>();
		options.musicText = Label("Text", options.musicImage.transform);
		options.effectImage = Tap("Effects", panel, options.SwitchEffectsSetting).GetComponent<Image>();
		options.effectText = Label("Text", options.effectImage.transform);
		options.pushImage = Tap("Push", panel, options.SwitchPushSetting).GetComponent<Image>();
		options.pushText = Label("Text", options.pushImage.transform);
		options.facebookImage = Tap("Facebook", panel, options.SwitchFacebookAccount).GetComponent<Image>();
		options.facebookText = Label("Text", options.facebookImage.transform);
		options.gamecenterImage = Tap("GameCenter", panel, options.SwitchGameCenterAccount).GetComponent<Image>();
		options.gamecenterText = Label("Text", options.gamecenterImage.transform);
		options.gamecenterIconiOS = MatchScene.Ui<Image>("IconiOS", options.gamecenterImage.transform);
		options.gamecenterIconiOS.gameObject.SetActive(false);
		options.gamecenterIconAndroid = MatchScene.Ui<Image>("IconAndroid", options.gamecenterImage.transform);
		options.gamecenterIconAndroid.gameObject.SetActive(false);
		// The language button opens the change-language panel, and its Text child is the options'
		// currentLanguage label.
		options.currentLanguage = Label("Text", Tap("Language", panel, popup.ShowPopupChangeLanguage).transform);
		Tap("Name", panel, popup.ShowPopupChangeName);
		options.userInfo = Label("UserInfo", panel);
		options.applicationVersionText = Label("Version", panel);
		options.socialPlatformText = Label("SocialPlatform", panel);
		for (int q = 0; q < 3; q++)
		{
			// A fresh copy on each pass: without it every lambda would read q after the loop,
			// which is 3, instead of its own 0, 1 or 2. QualityButton reads q straight away, so it
			// needs no copy.
			int quality = q;
			Tap("Quality" + q, panel, () => options.SetQuality(quality)).gameObject.AddComponent<QualityButton>().quality = q;
		}
		Tap("Tutorial", panel, options.Tutorial);
		Tap("Privacy", panel, options.ShowPrivacy);
		Tap("Support", panel, options.ShowSupport);
		Tap("Guide", panel, options.ShowGuida);
		Tap("Credits", panel, options.ShowCredits);
		Tap("Terms", panel, options.ShowTerminiDiServizio);
		MatchScene.Ui<Button>("Website", panel).gameObject.AddComponent<OpenUrl>().url = "https://example.com/";
		RedeemCoupon coupon = MatchScene.Ui<RedeemCoupon>("Coupon", panel);
		coupon.inputField = MatchScene.Ui<InputField>("Code", coupon.transform);
		coupon.button = Tap("Redeem", coupon.transform, coupon.RedeemCode);

		// The older sound panel: its news and settings tabs, effects and music
		GameObject older = MatchScene.Make("Sound", panel);
		// This panel sits inside the settings panel and keeps its own on and off sprites, loaded
		// from Resources.
		SettingsGuiController sound = older.AddComponent<SettingsGuiController>();
		sound.newsPanel = MatchScene.Make("News", older.transform);
		sound.settingsPanel = MatchScene.Make("Options", older.transform);
		sound.buttonOn = Resources.Load<Sprite>("GUI/ButtonOn");
		sound.buttonOff = Resources.Load<Sprite>("GUI/ButtonOff");
		sound.buttonFX = Tap("FX", sound.settingsPanel.transform, sound.FxPressed);
		sound.buttonMusic = Tap("Music", sound.settingsPanel.transform, sound.AudioPressed);
		Tap("NewsTab", older.transform, sound.ShowNews);
		Tap("SettingsTab", older.transform, sound.ShowSettings);

		popup.popupChangeName = MatchScene.Make("ChangeName", popup.transform);
		popup.popupChangeName.SetActive(false);
		// The name popup's label is a legacy Text that is localized through its key.
		MatchScene.Ui<Text>("Label", popup.popupChangeName.transform).gameObject.AddComponent<LocalizationScriptNormalText>().key = "HOME_POPUP_SETTINGS_LABEL_NOMEPLAYER";
		popup.nameField = MatchScene.Ui<InputField>("Name", popup.popupChangeName.transform);
		Tap("Ok", popup.popupChangeName.transform, popup.ChangeName);
		Tap("Close", popup.popupChangeName.transform, popup.HidePopupChangeName);

		// One object serves both as the popup's language panel and as
		// SettingsOptions.languagePanel.
		popup.popupChangeLanguage = options.languagePanel = MatchScene.Make("ChangeLanguage", popup.transform);
		popup.popupChangeLanguage.SetActive(false);
		// Each button passes its own language code to ChangeLanguage.
		Tap("en", popup.popupChangeLanguage.transform, () => popup.ChangeLanguage("en"));
		Tap("it", popup.popupChangeLanguage.transform, () => popup.ChangeLanguage("it"));
		Tap("Close", popup.popupChangeLanguage.transform, popup.HidePopupChangeLanguage);

		// Drawn with OnGUI when the user data turns the debug menu on; its FPS counter is a prefab.
		DebugConsole console = MatchScene.Ui<DebugConsole>("DebugConsole");
		// The Prefabs child is inactive, so the FPS counter under it never runs, and DebugConsole
		// holds it as its prefab.
		GameObject prefabs = MatchScene.Make("Prefabs", console.transform);
		prefabs.SetActive(false);
		console.fpsCounterPrefab = MatchScene.Ui<FPSCartoon>("FPSCounter", prefabs.transform).gameObject;
		return popup;
	}
}
