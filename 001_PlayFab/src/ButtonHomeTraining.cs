/*
 * Shows training progress as "done/total" text and a fill bar. It refreshes on enable and on each
 * MatchManager.TrainingInfoUpdated while enabled, and removes its handler on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ButtonHomeTraining : MonoBehaviour
{
    public Image completedBar;
    public TextMeshProUGUI TextCompletedStep;
    
    TrainingInfoWrapper trainingInfo;

    void OnEnable()
    {
        MatchManager.TrainingInfoUpdated += SetInfos;
        SetInfos();
    }

    void OnDisable()
    {
        MatchManager.TrainingInfoUpdated -= SetInfos;
    }

    void SetInfos()
    {
        if(MatchManager.Instance.trainingInfo.end)
        {
            // Deactivating runs OnDisable and unsubscribes the handler, but the labels below are
            // still updated during this call.
            this.gameObject.SetActive(false);
        }
        trainingInfo = MatchManager.Instance.trainingInfo;
        TextCompletedStep.text = string.Format("{0}/{1}", trainingInfo.cm, PvpManager.Instance.numOfTrainingMatch);
        // Float division gives the fill fraction, so cm 2 of 5 gives 0.4, where integer division
        // would give 0.
        completedBar.fillAmount = (float) trainingInfo.cm /(float) PvpManager.Instance.numOfTrainingMatch;
    }

    /// <summary>
    /// The widget's tap plays the training match of the current step while the training is unfinished.
    /// </summary>
    public void ButtonTrainingPressed()
    {
        if (!MatchManager.Instance.trainingInfo.end)
            MatchManager.Instance.StartMatchTraining();
    }
}
