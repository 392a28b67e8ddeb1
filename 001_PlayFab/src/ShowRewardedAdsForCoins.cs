/*
 * Shows a Unity Ads rewarded video on the "rewardedVideo" placement and, when it finishes, grants
 * 50 soft money and shows the reward popup. PlayFabManager's whatchingVideoAds flag is set while
 * the ad is up and cleared on any result. posizionePulsante labels the start and success analytics
 * events with the button's position.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ShowRewardedAdsForCoins : MonoBehaviour
{
    public string posizionePulsante;
    // Implement a function for showing a rewarded video ad: 
    public void ShowRewardedAd()
    {
        // If the placement is not ready, nothing happens: no flag is set and no callback arrives.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            PlayFabManager.Instance.whatchingVideoAds = true;
            if (AnalyticsManager.Instance != null)
            {
                AnalyticsManager.Instance.TrackStartVideoReward(posizionePulsante);
            }
            Advertisement.Show("rewardedVideo", options);
        }
    }
    // Implement HandleShowResult() to give the user a reward if they watch the video: 
    public void HandleShowResult(ShowResult result)
    {
        PlayFabManager.Instance.whatchingVideoAds = false;
        switch (result)
        {
            // Only Finished grants the reward. Each manager call is skipped when that manager's
            // Instance is null, so without an EconomyManager no soft money is added.
            case ShowResult.Finished:

                    Debug.Log("The ad was successfully shown.");
                    
                    if (NotificationManager.Instance != null)
                    {
                        NotificationManager.Instance.ShowVideoRewardPopup(50);
                    }

                    if (AnalyticsManager.Instance != null)
                    {
                        AnalyticsManager.Instance.TrackSuccesVideoReward(posizionePulsante);
                    }

                    if (EconomyManager.Instance != null)
                    {
                        EconomyManager.Instance.AddSoftMoney(50, true);
                    }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
