/*
 * Shows the reward screen after a quest match. When the stored match info is a won drop-quest
 * result, it counts the dropped soft and hard money up from zero, animates the player's balance
 * labels toward the economy totals with FMOD gain sounds, then after 2.5 seconds hides everything
 * and deletes the drop. ShowReward and HideReward are static hooks that other code can assign;
 * they start as empty lambdas, so calling them never needs a null check. A lost match deletes the
 * drop at once.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class QuestRewardScript : MonoBehaviour
{
    public TextMeshProUGUI droppedHardText, droppedSoftText;
    public GameObject winPanel, softMoneyPanel, hardMoneyPanel;
    public static Action ShowReward = () => { };
    public static Action HideReward = () => { };
    private int hardMoney, softMoney;
    public GameObject ChestAnimatedPrefab;
    public Transform ChestSpawnTrasform;

    private GameObject chestAnim = null;
    private QuestGuiController questGuiController;

    /// <summary>
    /// Both instances are created in Start and stopped and released in OnDestroy.
    /// </summary>
    FMOD.Studio.EventInstance coinGainSound, hardGainSound;

    void Start()
    {
        coinGainSound = RuntimeManager.CreateInstance("event:/GUI/coin_gain");
        hardGainSound = RuntimeManager.CreateInstance("event:/GUI/gems_gain");

        questGuiController = FindObjectOfType<QuestGuiController>();
        // Without a MatchManager or a GUI controller, or after another match (RewardScript's),
        // nothing is shown and the drop is left untouched.
        if (MatchManager.Instance == null || questGuiController == null || !(MatchManager.Instance.GetMatchInfo() is DropElementQuest || MatchManager.Instance.GetMatchInfo() is DropOrdeQuest || MatchManager.Instance.GetMatchInfo() is DropBossfightQuest))
        {
            return;
        }

        var drop = MatchManager.Instance.GetMatchInfo();
        // Only win == 1 shows the animation; any other value takes the else branch.
        if (drop != null && drop.win == 1)
        {

            softMoney = drop.droppedSoftMoney;
            hardMoney = drop.droppedHardMoney;
            droppedSoftText.text = "0";
            droppedHardText.text = "0";


            StartWinAnimation();
        }
        else
        {
            MatchManager.Instance.DeleteDrop();
        }
    }

    void OnDestroy()
    {
        coinGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        coinGainSound.release();
        hardGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        hardGainSound.release();
    }


    private void StartWinAnimation()
    {
        ShowReward();
        winPanel.SetActive(true);
        SoftMoney();
        HardMoney();
        // PartTwo is invoked by its name as a string, so renaming that method stops the cleanup
        // without a compile error.
        Invoke("PartTwo", 2.5f);
    }

    public void SoftMoney()
    {


        if (softMoney > 0)
        {
            softMoneyPanel.SetActive(true);
            droppedSoftText.text = "0";
            // The tween reads its start value by parsing the current label text, so the label must
            // hold a plain integer or int.Parse throws.
            DOTween.To(() => int.Parse(questGuiController.userInfoPanel.textSoftMoney.text), x => questGuiController.userInfoPanel.textSoftMoney.text = x.ToString(), EconomyManager.Instance.GetSoftMoney(), 1.5f).SetDelay(0.5f);
            DOTween.To(() => int.Parse(droppedSoftText.text), x => droppedSoftText.text = x.ToString(), softMoney, 1.5f).SetDelay(0.3f);
            coinGainSound.start();
            // Fifteen 0.1-second loops make a pulse of about 1.5 seconds, matching the count-up
            // tween. The X tween's completion resets the scale and stops the coin sound.
            questGuiController.userInfoPanel.textSoftMoney.transform.DOScaleY(1.3f, .1f).SetLoops(15);
            questGuiController.userInfoPanel.textSoftMoney.transform.DOScaleX(1.1f, .1f).SetLoops(15).OnComplete(delegate
            {
                questGuiController.userInfoPanel.textSoftMoney.transform.DOScale(Vector3.one, .1f);
                coinGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            });
        }
    }

    public void HardMoney()
    {


        if (hardMoney > 0)
        {
            hardMoneyPanel.SetActive(true);
            droppedHardText.text = "0";

            DOTween.To(() => int.Parse(questGuiController.userInfoPanel.textHardMoney.text), x => questGuiController.userInfoPanel.textHardMoney.text = x.ToString(), EconomyManager.Instance.GetHardMoney(), 1.5f).SetDelay(0.5f);
            DOTween.To(() => int.Parse(droppedHardText.text), x => droppedHardText.text = x.ToString(), hardMoney, 1.5f).SetDelay(0.3f);
            questGuiController.userInfoPanel.textHardMoney.transform.DOScaleY(1.3f, .1f).SetLoops(15);
            questGuiController.userInfoPanel.textHardMoney.transform.DOScaleX(1.1f, .1f).SetLoops(15).OnComplete(delegate
            {
                questGuiController.userInfoPanel.textHardMoney.transform.DOScale(Vector3.one, .1f);
                // Unlike the soft-money path, the gem sound starts only after the pulse ends
                // rather than with it.
                hardGainSound.start();
            });

        }
    }


    public void PartTwo()
    {

        softMoneyPanel.SetActive(false);
        hardMoneyPanel.SetActive(false);
        if (chestAnim != null)
        {
            Destroy(chestAnim);
        }

        winPanel.SetActive(false);
        HideReward();

        // The drop is deleted both here after a shown win and in Start's loss branch.
        MatchManager.Instance.DeleteDrop();
    }

}
