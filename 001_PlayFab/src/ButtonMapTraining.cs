/*
 * Toggles a training button's interactable state and its icon together, and on press starts a
 * training match when MatchManager's trainingInfo.end is set, ignoring presses for one second
 * after each one.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonMapTraining : MonoBehaviour
{
    public Image icon;

    bool lockButton;
    public void EnableButton()
    {
        GetComponent<Button>().interactable = true;
        icon.gameObject.SetActive(true);
    }

    public void DisableButton()
    {
        GetComponent<Button>().interactable = false;
        icon.gameObject.SetActive(false);


    }

    public void ButtonTrainingcampPressed()
    {

        if (lockButton)
            return;

        lockButton = true;
        Invoke("UnlockButton", 1f);

        if (MatchManager.Instance.trainingInfo.end)
        {
            MatchManager.Instance.StartMatchTraining();
        }

    }

    void UnlockButton()
    {
        lockButton = false;
    }
}
