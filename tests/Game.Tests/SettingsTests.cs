/*
 * Exercises the settings popup on Home: sound and push switches, help pages, name and language
 * changes, quality, coupons and a hidden debug console. OpenSettings saves a summoner on the
 * server so that boot lands on Home, then opens the popup. Restart relaunches on the same device
 * and reopens the popup, so anything still set afterwards came from saved state. Redeem types a
 * code, taps the redeem button and returns the last message shown.
 */
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

// Home's settings popup, tapped with the start's --play commands.
public class SettingsTests : GameTest
{
	const string Tap = "tap Canvas/PopupSettings/";

	// A player with a summoner, on Home with the settings open.
	static void OpenSettings()
	{
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) } });
		Assert.Equal("Home_Scene", Boot());
		Play("tap Canvas/SettingsButton");
	}

	static void Restart()
	{
		Host.Quit();
		EngineLoop.Reset();
		Assert.Equal("Home_Scene", Boot());
		Play("tap Canvas/SettingsButton");
	}

	static string Redeem(string code)
	{
		Play("type Canvas/PopupSettings/Settings/Coupon/Code " + code);
		Play(Tap + "Settings/Coupon/Redeem");
		return LastMessage;
	}

	/// <summary>
	/// True while any sound instance of the music event is playing; it reads the sound engine
	/// rather than the screen.
	/// </summary>
	static bool MusicPlays { get { return FMODUnity.RuntimeManager.instances.Any(i => i.path == SoundManager.Instance.musicEvent && i.playing); } }

	[Fact]
	public void SettingsSwitchSoundAndPushOpenTheHelpPagesAndReplayTheTutorial()
	{
		OpenSettings();
		Assert.True(MusicPlays);
		Play(Tap + "Settings/Music");
		Play(Tap + "Settings/Effects");
		Play(Tap + "Settings/Push");
		Assert.False(MusicPlays);
		string screen = Play("show");
		Assert.Contains("Settings/Music/Text: Music off", screen);
		Assert.Contains("Settings/Effects/Text: Effects off", screen);
		Assert.Contains("Settings/Push/Text: Off", screen);
		Play(Tap + "Settings/Music");
		Play(Tap + "Settings/Push");
		Assert.True(MusicPlays);
		// Push was switched off and on once, and exactly one successful registration was logged.
		Assert.Single(Logged("Register for notification OK"));
		Assert.Contains("Settings/Push/Text: On", Play("show"));

		Play(Tap + "Settings/Guide");
		Play(Tap + "Settings/Terms");
		// Both help pages open through the help service in tap order, and each is logged with its
		// page name.
		Assert.Equal(new[] { "faq", "termini_di_servizio" }, Logged("HelpShift: "));
		Play(Tap + "Settings/Tutorial");
		Assert.Equal("Tutorial_Parte_3", ActiveScene);
	}

	[Fact]
	public void ANewNameReachesTheServerATakenOrShortOneIsRefusedAndItalianIsChosen()
	{
		bool taken = false;
		PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "another device", CreateAccount = true },
			r => PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = "Taken" }, u => taken = true, null), null);
		Assert.True(EngineLoop.RunUntil(() => taken, 10));
		OpenSettings();
		Play(Tap + "Settings/Name");
		Play("type Canvas/PopupSettings/ChangeName/Name ab");
		Play(Tap + "ChangeName/Ok");
		// A two-letter name is rejected as invalid parameters.
		Assert.Equal("InvalidParams", LastMessage);
		Play("type Canvas/PopupSettings/ChangeName/Name taken");
		Play(Tap + "ChangeName/Ok");
		// The lowercase name still collides with Taken, so the availability check ignores case.
		Assert.Equal("NameNotAvailable", LastMessage);
		Play("type Canvas/PopupSettings/ChangeName/Name Gandalf");
		Play(Tap + "ChangeName/Ok");
		string screen = Play("show");
		Assert.Contains("Name: Gandalf", screen);
		// The top bar shows the new name in upper case.
		Assert.Contains("Canvas/UserInfoPanel/textUsername: GANDALF", screen);

		Play(Tap + "Settings/Language");
		Play(Tap + "ChangeLanguage/it");
		screen = Play("show");
		Assert.Contains("Settings/Language/Text: italiano", screen);
		Assert.Contains("Settings/Music/Text: Musica attiva", screen);

		Restart();
		// After the relaunch the name is read back from the account, which shows that it reached
		// the server.
		Assert.Equal("Gandalf", PlayFabManager.Instance.GetUserDisplayName());
	}

	[Fact]
	public void QualityIsReadAsTheLodAndTheOlderPanelSwitchesSound()
	{
		OpenSettings();
		Play(Tap + "Settings/Quality2");
		Assert.Equal(2, QualityManager.Instance.LOD);
		// With the buttons sorted by quality, only the chosen level 2 is green and the others are
		// red.
		Assert.Equal(new[] { Color.red, Color.red, Color.green }, Object.FindObjectsOfType<QualityButton>().OrderBy(b => b.quality).Select(b => b.GetComponent<UnityEngine.UI.Image>().color));

		Play(Tap + "Settings/Sound/Options/Music");
		Play(Tap + "Settings/Sound/Options/FX");
		Assert.False(MusicPlays);
		Assert.False(SaveManager.Instance.GetFx());
		Play(Tap + "Settings/Website");
		Assert.Equal("https://example.com/", Application.openedUrls.Last());
		Play(Tap + "Settings/Name");
		Assert.Contains("ChangeName/Label: Name:", Play("show"));
	}

	[Fact]
	public void SoundPushQualityAndLanguageStaySavedAfterARestart()
	{
		OpenSettings();
		// Each tap toggles one setting; Language opens the chooser, and ChangeLanguage/it then
		// picks from it.
		foreach (string button in new[] { "Settings/Music", "Settings/Effects", "Settings/Push", "Settings/Quality0", "Settings/Language", "ChangeLanguage/it" })
			Play(Tap + button);
		Restart();
		Assert.False(MusicPlays);
		Assert.False(SaveManager.Instance.GetFx());
		Assert.False(SaveManager.Instance.isPushEnabled);
		Assert.Equal(0, QualityManager.Instance.LOD);
		// The music label appears in Italian, so both the music choice and the language choice
		// survived the restart.
		Assert.Contains("Settings/Music/Text: Musica disattivata", Play("show"));
	}

	[Fact]
	public void AKnownCouponAddsItsRewardOnceThenRestarts()
	{
		OpenSettings();
		Redeem("STANDINCOUPON1");
		Assert.Contains("Congratulations! Coupon redeemed.", Play("show"));
		Play("tap NotificationManager/NotificationCanvas/Dialogue");
		Assert.Equal("Home_Scene", ActiveScene);
		// The coupon grants 50 gems.
		Assert.Equal(50, EconomyManager.Instance.GetHardMoney());

		Play("tap Canvas/SettingsButton");
		// A second redemption of the same code is refused, and the balance stays at 50.
		Assert.Equal("Coupon already redeemed", Redeem("STANDINCOUPON1"));
		Assert.Equal(50, EconomyManager.Instance.GetHardMoney());
	}

	[Fact]
	public void CodesOfTenCharactersOrFewerAreRefusedHereLongerOnesByTheServer()
	{
		OpenSettings();
		Assert.Equal("Invalid coupon code", Redeem("ABCDE"));
		Assert.Equal("Invalid coupon code", Redeem("ABCDEFGHIJ"));
		// Five and ten characters are both refused locally; the eleventh character sends the code
		// to the server, which does not know it.
		Assert.Equal("Coupon code not found", Redeem("ABCDEFGHIJK"));
	}

	[Fact]
	public void TheDebugConsoleShowsOnlyAfterTheDebugCodeAndItsLogUnhooksWhenDisabled()
	{
		OpenSettings();
		// No immediate-mode GUI is drawn before the debug code is entered.
		Assert.DoesNotContain("gui ", Play("show"));
		Redeem("biricchino");
		Assert.Contains("gui button Debug", Play("show"));
		Play("tap gui Debug");
		Play("tap gui FPS");
		string screen = Play("show");
		Assert.Contains("gui window Console", screen);
		Assert.Contains("gui label Code: biricchino", screen);
		Assert.Contains("gui button WIN", screen);
		Assert.Contains("gui label FPS: ", screen);

		DebugConsole console = Object.FindObjectOfType<DebugConsole>();
		// Deactivating the console unhooks its log handler, so a message logged in the meantime
		// never shows once it is enabled again; the wait gives the console time to draw.
		console.gameObject.SetActive(false);
		Debug.Log("unheard");
		console.gameObject.SetActive(true);
		Play("wait 0.1");
		Assert.DoesNotContain("unheard", Play("show"));

		// Home loaded again brings a copy of the console, which goes; the kept one still hears the log.
		Play("tap Canvas/Deck");
		// Returning to Home loads another console; the extra copy is removed, and the original
		// must still receive logs.
		Play("tap Canvas/Home");
		Debug.Log("heard");
		Play("wait 0.1");
		Assert.Contains("gui label heard", Play("show"));
		Play("tap Canvas/SettingsButton");

		// The code again turns it off; the FPS counter stays until its button is pressed again.
		Redeem("biricchino");
		// Entering the same code again hides the console and all of its buttons.
		Assert.DoesNotContain("gui button", Play("show"));
	}
}
