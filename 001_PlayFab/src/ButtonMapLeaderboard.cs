/*
 * Map button that opens the leaderboard as an overlay scene, only once the training is over, and
 * can be made interactable or not.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMapLeaderboard : MonoBehaviour
{

  
    public void ButtonLeaderboardPressed()
    {
        if (MatchManager.Instance.trainingInfo.end)
        {
            ScenesManager.Instance.LoadlLevelOverlay("Leaderboard_Scene",string.Empty) ;
        }
    }


    public void EnableButton()
    {
        GetComponent<Button>().interactable = true;
    }

    public void DisableButton()
    {
        GetComponent<Button>().interactable = false;
    }
}
