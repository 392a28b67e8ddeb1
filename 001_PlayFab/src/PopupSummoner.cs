/*
 * Drives two summoner canvases: a level-up notice, shown when DeckManager raises SummonerLevelUp
 * while this object is enabled, and a details popup with the selected summoner's HP, XP and
 * special ability. Every show and hide method raises the static PopupOpened or PopupClosed, so
 * other code can react to any of these popups.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;
using DG.Tweening;

public class PopupSummoner : MonoBehaviour
{
    public GameObject canvasLevelUp;
    public GameObject canvasPopupSummoner;


    public TextMeshProUGUI levelUptextLevel;
    public TextMeshProUGUI levelUptextHpSummoner;


    public Image summonerImage;
    public TextMeshProUGUI summonerName;
    public TextMeshProUGUI summonerLevel;
    public TextMeshProUGUI summonerHp;
    public TextMeshProUGUI summonerHpNext;
    public TextMeshProUGUI summonerExp;
    public Image summonerExpBar;
    public TextMeshProUGUI summonerSpecialTitle;
    public TextMeshProUGUI summonerSpecialDescription;

    /// <summary>
    /// Both start as empty lambdas, so raising them with no subscribers does not throw.
    /// </summary>
    public static Action PopupOpened = () => { };
    public static Action PopupClosed = () => { };

    /// <summary>
    /// Open while either canvas is active.
    /// </summary>
    public bool activeSelf
    {
        get
        {
            if(canvasLevelUp.activeSelf || canvasPopupSummoner.activeSelf)
                return true;

            return false;
        }
    }

    // The xp that passes a level (DeckManager) shows the level-up.
    void OnEnable()
    {
        DeckManager.SummonerLevelUp += ShowLevelUp;
    }

    void OnDisable()
    {
        DeckManager.SummonerLevelUp -= ShowLevelUp;
    }

    public void ShowLevelUp()
    {
        PopupOpened();

        canvasLevelUp.SetActive(true);
        // The current summoner level is taken as the level just reached.
        int level = DeckManager.Instance.summonerLevel;

        int oldHp = DeckManager.Instance.GetSummoneHealtForLevel(level - 1);
        // The HP gain is the difference between the health of the two levels, e.g. 120 at the new
        // level and 100 before shows "100 +20".
        int hpWon = DeckManager.Instance.GetSummoneHealtForLevel(level) - oldHp;

        levelUptextLevel.text = string.Format("{0}", level);
        levelUptextHpSummoner.text = string.Format("{0} {1} <color=green>+{2}</color>", LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_LEVELUP_HPSUMMONER"), oldHp, hpWon);
    }

    public void HideLevelUp()
    {
        PopupClosed();
        canvasLevelUp.SetActive(false);
    }

    public void ShowPopupSummoner()
    {

        PopupOpened();
        canvasPopupSummoner.SetActive(true);

        summonerImage.sprite = DeckManager.Instance.GetSelectedSummoner().avatarBig;
        summonerName.text = DeckManager.Instance.GetSelectedSummoner().nomeSummoner.ToUpper();
        summonerLevel.text = DeckManager.Instance.summonerLevel.ToString();
        summonerHp.text = DeckManager.Instance.summonerHealt.ToString();
        // Localization keys are built from the uppercased summoner name, e.g.
        // "SPECIAL_<NAME>_TITLE" and "SPECIAL_<NAME>_DESC".
        summonerSpecialTitle.text = LanguageManager.Instance.GetTextValue("SPECIAL_" + DeckManager.Instance.GetSelectedSummoner().nomeSummoner.ToUpper() + "_TITLE");
        summonerSpecialDescription.text = LanguageManager.Instance.GetTextValue("SPECIAL_" + DeckManager.Instance.GetSelectedSummoner().nomeSummoner.ToUpper() + "_DESC");

        if(DeckManager.Instance.MaxSummonerLevelHarned())
        {
            summonerHpNext.text = string.Empty;

        }else
        {
            // Below the maximum level, this shows the health the next level would give; at the
            // maximum the field is left empty.
            summonerHpNext.text = string.Format("{0} <color=#00ffffff>{1}</color>", LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_NEXT"), DeckManager.Instance.GetSummoneHealtForLevel(DeckManager.Instance.summonerLevel + 1));
        }

        if (DeckManager.Instance.MaxSummonerLevelHarned())
        {
            summonerExpBar.fillAmount = 1f;
            summonerExp.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_MAXLEVEL");
        }
        else
        {
            float summonerMaxXp = DeckManager.Instance.GetSummonerLevelGap(DeckManager.Instance.summonerLevel);
            float summonerCurrentXP = DeckManager.Instance.GetCurrentSummonerXPBasedOnLevel();
            // Fill is the XP inside the current level over that level's width, e.g. 40 of 100
            // gives 0.4.
            summonerExpBar.fillAmount = (summonerCurrentXP / summonerMaxXp);
            summonerExp.text = string.Format("{0} {1} / {2}", LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_XP"), summonerCurrentXP.ToString(), summonerMaxXp.ToString());
        }
    }

    public void HidePopupSummoner()
    {
        PopupClosed();
        canvasPopupSummoner.SetActive(false);
    }

    public void ButtonChageSummonerOnClick()
    {
        // Loads the summoner selection scene, passing the current scene's name along.
        ScenesManager.Instance.LoadlLevel("SummonerSelection_Scene", ScenesManager.Instance.GetCurrentLevelName());
    }

    public void HideAllPopup()
    {
        // Each hide raises PopupClosed, so this call raises it twice.
        HidePopupSummoner();
        HideLevelUp();
    }
}
