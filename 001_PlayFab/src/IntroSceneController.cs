/*
 * Drives the intro scene. OnEnable plays a full-screen movie. The Start coroutine then shows the
 * loading UI and polls until Initializer reports active. After that it either shows the offline
 * menu or routes on at once through PlayscreenPressed. Routing loads the tutorial when the saved
 * summoner id is 0, otherwise Deck_Scene when offline or Home_Scene when online.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class IntroSceneController : MonoBehaviour {

    public GameObject LoadingText;
    public GameObject TapToPlay;
    public GameObject OfflineMenu;
    public Image progressBar;
    private float progressCount;
    /// <summary>
    /// TrackProgress calls needed to fill the bar: fillAmount is progressCount / 15, so 6 calls
    /// give 0.4 and calls past 15 go above 1.
    /// </summary>
    private float maxProgressStep = 15;

    // Use this for initialization
    IEnumerator Start () {

		// Init "Loading" UI component
		LoadingText.SetActive (true);
        TapToPlay.SetActive(false);
		OfflineMenu.SetActive (false);

		// Wait Initializer 
		while (!Initializer.Instance.isActive) {
			yield return new WaitForSeconds (.2f);
		}

		if (PlayFabManager.Instance.offlineMode) {
			OfflineMenu.SetActive (true);
			LoadingText.SetActive (false);
            progressBar.gameObject.SetActive(false);
		} else {
			PlayscreenPressed ();
		}

        // Reached on both branches once the wait ends, so timeScale is reset to 1 either way.
        Time.timeScale = 1f;
	}


    void OnEnable()
    {
        // riproduco il filmato introduttivo
        Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
    }

    public void TrackProgress()
    {
        progressCount += 1;
        progressBar.fillAmount = progressCount / maxProgressStep;
    }

    public void ReloadGame()
    {
        ScenesManager.Instance.CleanSceneAndRestartGame();
    }

    public void GoOfflineGame()
    {
        // Uses the same routing as the online path; offlineMode is still set, so this ends in
        // Deck_Scene or the tutorial.
        PlayscreenPressed();
    }

    public void PlayscreenPressed()
    {
        StoredSummonerInfo sInfo = SaveManager.Instance.LoadSummonerInfo();
        // A saved id of 0 sends the player to the tutorial whether online or offline.
        if (sInfo.id == 0)
        {
            ScenesManager.Instance.LoadlLevel("Tutorial_Parte_3");
        }
        else
        {
            if (PlayFabManager.Instance.offlineMode)
            {
                ScenesManager.Instance.LoadlLevel("Deck_Scene");
            }
            else
            {
                ScenesManager.Instance.LoadlLevel("Home_Scene");
            }
        }
    }

    public void GoToTutorial()
    {
        ScenesManager.Instance.LoadlLevel("Tutorial_Parte_3");
    }

}
