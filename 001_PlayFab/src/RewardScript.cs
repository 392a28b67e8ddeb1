/*
 * Plays the post-match reward sequence on the home screen, using the drop held by MatchManager.
 * Start reads the drop and then either clears it, counts the trophy total down after a loss, or
 * fills the soft, hard, trophy and chest fields and calls StartWinAnimation. That method runs the
 * four reward animations together, raises ShowReward and schedules PartTwo for 2.5 seconds later.
 * PartTwo hides the panels, picks the tutorial, arena-info or review follow-up, and deletes the
 * drop. The three FMOD sound instances are created first thing in Start and are stopped and
 * released in OnDestroy.
 */
using DG.Tweening;
using FMOD.Studio;
using FMODUnity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewardScript : MonoBehaviour
{
    public TextMeshProUGUI droppedTrofeiText;
    public TextMeshProUGUI droppedHardText;
    public TextMeshProUGUI droppedSoftText;
    public Image droppedChest;
    public GameObject winPanel;
    public GameObject softMoneyPanel;
    public GameObject hardMoneyPanel;
    public GameObject trofeiPanel;
    public GameObject chestPanel;
    public GameObject ChestAnimatedPrefab;
    public Transform ChestSpawnTrasform;
    public PanelChestHome panelChestHome;
    public GameObject tutorial;
    /// <summary>
    /// These stay 0 unless Start sets them. SoftMoney, HardMoney and Trofei skip zero values, so a
    /// training win shows no trophy panel.
    /// </summary>
    private int trofei;
    private int hardMoney;
    private int softMoney;
    private ChestType chest;
    private GameObject chestAnim;
    private HomeGuiController homeGuiController;
    EventInstance coinGainSound;
    EventInstance cupGainSound;
    EventInstance hardGainSound;
    /// <summary>
    /// Both start as an empty delegate, so raising them needs no null check. Other code subscribes
    /// to learn when the reward panel opens and closes.
    /// </summary>
    public static System.Action ShowReward = delegate { };
    public static System.Action HideReward = delegate { };

    void Start()
    {
        coinGainSound = RuntimeManager.CreateInstance("event:/GUI/coin_gain");
        cupGainSound =  RuntimeManager.CreateInstance("event:/VARIUOS/win_cup");
        hardGainSound = RuntimeManager.CreateInstance("event:/GUI/gems_gain");

        homeGuiController = FindObjectOfType<HomeGuiController>();
        // Without a MatchManager there is no drop to show. The sounds created above are still
        // released in OnDestroy.
        if (MatchManager.Instance == null)
        {
            return;
        }
        Drop drop = MatchManager.Instance.GetMatchInfo();
        
        // A quest match's drop is QuestRewardScript's.
        if (drop is DropElementQuest || drop is DropOrdeQuest || drop is DropBossfightQuest) return;

        if (MatchManager.Instance.GetMatchInfo().training) {

            // A training run that has already ended and needs no end notice is simply cleared, and
            // the top bar shows what the economy holds.
            if (MatchManager.Instance.trainingInfo.end && !MatchManager.Instance.notifyTrainingEnd) {
                MatchManager.Instance.DeleteDrop();
                homeGuiController.userInfoPanel.SetEconomyInfo();
                return;
            }
            
            // In training only a win plays the animation, and because trofei is never set here, no
            // trophy panel appears. Any other result leaves the drop in place at this point.
            if (drop.win == 1)
            {
                hardMoney = drop.droppedHardMoney;
                softMoney = drop.droppedSoftMoney;
                droppedSoftText.text = softMoney.ToString();
                droppedHardText.text = hardMoney.ToString();
                chest = drop.droppedChest;
                StartWinAnimation();
            }
            return;
        }

        // A win is 1 and a loss is -1; any other value falls through to the last branch.
        if (drop.win == 1)
        {
            trofei = drop.trophyWinLose;
            hardMoney = drop.droppedHardMoney;
            softMoney = drop.droppedSoftMoney;
            droppedSoftText.text = softMoney.ToString();
            droppedHardText.text = hardMoney.ToString();
            droppedTrofeiText.text = trofei.ToString();
            chest = drop.droppedChest;
            StartWinAnimation();
        }
        else if (drop.win == -1)
        {
            // After a loss, the top-bar trophy text is parsed as an int and counted to the
            // economy's current trophies over 0.8 s, after a 0.5 s delay. The drop is then
            // deleted; PartTwo never runs on this path.
            DOTween.To(() => int.Parse(homeGuiController.userInfoPanel.textTropy.text), x => homeGuiController.userInfoPanel.textTropy.text = x.ToString(), EconomyManager.Instance.GetTrophy(), 0.8f).
                SetDelay(0.5f).
                OnComplete(() =>
                {
                    MatchManager.Instance.DeleteDrop();
                });
        }
        else
        {
            // The new paid chests go to their slots with one win animation.
            StoredChestInfo newChest = GameUtility.chest.notFreeChestList.Find(x => x.isNew);
            // Find returns only the first chest flagged isNew. If there is none, no animation runs
            // and the drop is not deleted here.
            if (newChest != null)
            {
                chest = newChest.ctype;
                StartWinAnimation();
            }
        }
    }

    void OnDestroy()
    {
        // Each instance is stopped with a fade-out and then released, so FMOD frees it when this
        // object goes.
        coinGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        coinGainSound.release();
        cupGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        cupGainSound.release();
        hardGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        hardGainSound.release();
    }

    void StartWinAnimation()
    {
        // ShowReward is raised before the win panel is activated.
        ShowReward();

        winPanel.SetActive(true);
        SoftMoney();
        HardMoney();
        Trofei();
        Chest();
	    // PartTwo fires 2.5 s later, about when the 1.5 s counting tweens end after their 0.5 s
	    // delay.
	    Invoke("PartTwo", 2.5f);
	}

    public void SoftMoney()
    {
        if (softMoney > 0)
        {
            softMoneyPanel.SetActive(true);
            droppedSoftText.text = softMoney.ToString(string.Empty);
            // The top-bar number tweens from its displayed value, parsed as an int, to the
            // economy's total. At the same time the dropped amount counts down to 0. Both take 1.5
            // s after a 0.5 s delay.
            DOTween.To(() => int.Parse(homeGuiController.userInfoPanel.textSoftMoney.text), x => homeGuiController.userInfoPanel.textSoftMoney.text = x.ToString(), EconomyManager.Instance.GetSoftMoney(), 1.5f).
                SetDelay(0.5f);
            DOTween.To(() => int.Parse(droppedSoftText.text), x => droppedSoftText.text = x.ToString(), 0, 1.5f).
                SetDelay(0.5f);
            coinGainSound.start();
            // The pulse repeats 15 loops of 0.1 s, about 1.5 s in all. When the X tween completes
            // it resets the scale and fades out the coin sound.
            homeGuiController.userInfoPanel.textSoftMoney.transform.DOScaleY(1.3f, 0.1f).SetLoops(15);
            homeGuiController.userInfoPanel.textSoftMoney.transform.DOScaleX(1.1f, 0.1f).SetLoops(15).
                OnComplete(() => {
                    homeGuiController.userInfoPanel.textSoftMoney.transform.DOScale(Vector3.one, 0.1f);
                    coinGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                });
        }
    }

    public void HardMoney()
    {
        if (hardMoney > 0)
        {
            hardMoneyPanel.SetActive(true);
            droppedHardText.text = hardMoney.ToString(string.Empty);
            DOTween.To(() => int.Parse(homeGuiController.userInfoPanel.textHardMoney.text), x => homeGuiController.userInfoPanel.textHardMoney.text = x.ToString(), EconomyManager.Instance.GetHardMoney(), 1.5f).
                SetDelay(0.5f);
            DOTween.To(() => int.Parse(droppedHardText.text), x => droppedHardText.text = x.ToString(), 0, 1.5f).
                SetDelay(0.5f);
            homeGuiController.userInfoPanel.textHardMoney.transform.DOScaleY(1.3f, 0.1f).
                OnComplete(()=> {
                    // The gem sound starts only after the Y pulse finishes all 15 loops, unlike
                    // the coin sound, which starts at once.
                    hardGainSound.start();
                }).
                SetLoops(15);
            homeGuiController.userInfoPanel.textHardMoney.transform.DOScaleX(1.1f, 0.1f).SetLoops(15).
                OnComplete(() => {
                    homeGuiController.userInfoPanel.textHardMoney.transform.DOScale(Vector3.one, 0.1f);
                });
        }
    }

    public void Trofei()
    {
        if (trofei > 0)
        {
            trofeiPanel.SetActive(true);
            droppedTrofeiText.text = trofei.ToString(string.Empty);
            DOTween.To(() => int.Parse(homeGuiController.userInfoPanel.textTropy.text), x => homeGuiController.userInfoPanel.textTropy.text = x.ToString(), EconomyManager.Instance.GetTrophy(), 1.5f).
                SetDelay(0.5f);
            DOTween.To(() => int.Parse(droppedTrofeiText.text), x => droppedTrofeiText.text = x.ToString(), 0, 1.5f).
                SetDelay(0.5f);
            // Trophies pulse for 16 loops, and the cup sound starts when the Y pulse completes.
            homeGuiController.userInfoPanel.textTropy.transform.DOScaleY(1.3f, 0.1f).
                OnComplete(() => {
                    cupGainSound.start();
                }).
                SetLoops(16);
            homeGuiController.userInfoPanel.textTropy.transform.DOScaleX(1.1f, 0.1f).SetLoops(16).
                OnComplete(() => {
                    homeGuiController.userInfoPanel.textTropy.transform.DOScale(Vector3.one, 0.1f);
                });
        }
    }

    public void Chest()
    {
        if (chest != ChestType.NONE)
        {
            // The chest is spawned at the spawn transform's x and y with z fixed at 10 and scaled
            // 4.5, then set to the dropped type and shown entering closed. chestAnim keeps the
            // object so PartTwo can destroy it.
            chestAnim = Instantiate(ChestAnimatedPrefab, new Vector3(ChestSpawnTrasform.position.x, ChestSpawnTrasform.position.y, 10), Quaternion.identity);
            chestAnim.transform.localScale = new Vector3(4.5f, 4.5f, 1.0f);
            ChestAnimatePrefab anim = chestAnim.GetComponent<ChestAnimatePrefab>();
            anim.SetChestType(chest);
            anim.EnterClosed();
        }
    }

    public void PartTwo()
    {
        softMoneyPanel.SetActive(false);
        hardMoneyPanel.SetActive(false);
        trofeiPanel.SetActive(false);
        chestPanel.SetActive(false);

        // chestAnim is non-null only if Chest spawned one, so the home chest panel is told to show
        // a new chest only in that case.
        if (chestAnim != null)
        {
            Destroy(chestAnim);
            panelChestHome.ShowNewChest();
        }

        winPanel.SetActive(false);

        // When LoadTutorial returns 0, the tutorial appears after 1 s, and the arena and review
        // popups and HideReward are all skipped.
        if (SaveManager.Instance.LoadTutorial() == 0)
        {
            Invoke("ShowTutorial", 1f);
        }
        else
        {
            // A changed arena or a pending training-end notice opens the arena info. Otherwise, a
            // win that was neither a friend match nor training may open the review popup, if a
            // PopupController exists.
            if (EconomyManager.Instance.GetCurrentArena() != EconomyManager.Instance.GetPreviousArena() || MatchManager.Instance.notifyTrainingEnd)
            {
                homeGuiController.ButtonArenaInfoPressed();
                homeGuiController.SetCurrentArena();
            } else if (MatchManager.Instance.GetMatchInfo().win == 1 && !MatchManager.Instance.GetMatchInfo().friend && !MatchManager.Instance.GetMatchInfo().training)
            {
                PopupController pcHome = FindObjectOfType<PopupController>();
                if (pcHome != null)
                {
                    pcHome.ShowPopupReview();
                }
            }

            HideReward();
        }
        // The drop is deleted last on both paths, so the next Start does not replay it.
        MatchManager.Instance.DeleteDrop();

    }

    private void ShowTutorial()
    {
        tutorial.SetActive(true);
    }
}
