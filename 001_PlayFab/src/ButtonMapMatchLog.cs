/*
 * Map button that loads the match log scene once training is over; enabling or disabling it also
 * sets the icon opaque or half transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMapMatchLog : MonoBehaviour
{


    public Image icon;

    public void ButtonLeaderboardPressed()
    {
        // Presses before training ends do nothing.
        if (MatchManager.Instance.trainingInfo.end)
        {
            ScenesManager.Instance.LoadlLevelWithAnimation( "LogMatch_Scene");
        }
    }


    public void EnableButton()
    {

        GetComponent<Button>().interactable = true;

        //coloro l'icona di bianco
        icon.color = new Color(1, 1, 1, 1);
    }

    public void DisableButton()
    {

        GetComponent<Button>().interactable = false;

        //rendo l'icona semitrasparente
        icon.color = new Color(1, 1, 1,.5f);
    }
}
