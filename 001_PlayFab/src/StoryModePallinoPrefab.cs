/*
 * Renders one dot of the story-mode map in one of these states: locked, unlocked battle, unlocked
 * story, waiting, waiting replayable, completed quest or completed story. Every Set method writes
 * all the child toggles, the background colour and the scale, so a dot can switch states in any
 * order with nothing left over from the previous one. Some states read the MapDot controller for
 * the story number or unlock time, so it must be assigned before they are called. Enabling the
 * object always resets it to locked.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoryModePallinoPrefab : MonoBehaviour
{

    #region properties
    [Header("Oggetti prefab")]
    public Image bg;
    public Image shadow;
    public Image storyIcon;
    public Image completedIcon;
    public Image waitingIcon;
    public Image unlockedIcon;
    public GameObject storyBaloon;
    public TextMeshProUGUI storyNun;
    public Image arrow;
    public GameObject waitingBaloon;
    public TextMeshProUGUI waitingTime;

    /// <summary>
    /// Hidden from the Inspector, so it must be assigned in code. A null controller makes
    /// SetUnlockedStory, SetWaiting and the Italian path of SetCompletedStory throw.
    /// </summary>
    [HideInInspector]
    public MapDot controller;

    [Header("Spazio scelta color")]
    public Color completedColor = Color.white;
    public Color lockedColor = Color.white;
    public Color unlockedColor = Color.white;
    #endregion

    // Chiamata alla instantiate
    void OnEnable()
    {
        SetLocked();
    }

    // parametri di visualizzazione 
    public void SetLocked()
    {
        bg.gameObject.SetActive(false);
        shadow.gameObject.SetActive(false);
        bg.color = lockedColor;
        unlockedIcon.gameObject.SetActive(false);
        storyBaloon.gameObject.SetActive(false);
        storyIcon.gameObject.SetActive(false);
        storyNun.gameObject.SetActive(false);
        completedIcon.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
        waitingBaloon.SetActive(false);
        waitingIcon.gameObject.SetActive(false);
        waitingTime.gameObject.SetActive(false);
        gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// An open battle shows the unlocked icon and the arrow, with no story number.
    /// </summary>
    public void SetUnlockedBattle()
    {
        bg.gameObject.SetActive(true);
        shadow.gameObject.SetActive(true);
        bg.color = unlockedColor;
        unlockedIcon.gameObject.SetActive(true);
        storyBaloon.gameObject.SetActive(false);
        storyIcon.gameObject.SetActive(false);
        storyNun.gameObject.SetActive(false);
        completedIcon.gameObject.SetActive(false);
        arrow.gameObject.SetActive(true);
        waitingBaloon.SetActive(false);
        waitingIcon.gameObject.SetActive(false);
        waitingTime.gameObject.SetActive(false);
        gameObject.transform.localScale = Vector3.one;
    }

    public void SetUnlockedStory()
    {
        bg.gameObject.SetActive(true);
        shadow.gameObject.SetActive(true);
        bg.color = unlockedColor;
        unlockedIcon.gameObject.SetActive(false);
        storyBaloon.gameObject.SetActive(true);
        storyIcon.gameObject.SetActive(true);
        storyNun.gameObject.SetActive(true);
        storyNun.text = controller.idStoria.ToString();
        completedIcon.gameObject.SetActive(false);
        arrow.gameObject.SetActive(true);
        waitingBaloon.SetActive(false);
        waitingIcon.gameObject.SetActive(false);
        waitingTime.gameObject.SetActive(false);
        gameObject.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// The countdown is formatted once per call, so the label only ticks if the caller invokes this
    /// repeatedly.
    /// </summary>
    public void SetWaiting()
    {
        bg.gameObject.SetActive(true);
        shadow.gameObject.SetActive(true);
        bg.color = Color.black;
        unlockedIcon.gameObject.SetActive(false);
        storyBaloon.gameObject.SetActive(false);
        storyIcon.gameObject.SetActive(false);
        storyNun.gameObject.SetActive(false);
        completedIcon.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
        waitingBaloon.SetActive(true);
        waitingIcon.gameObject.SetActive(true);
        waitingTime.gameObject.SetActive(true);
        // Once the unlock time has passed, the text is left as it was. ts.Hours drops whole days:
        // 26h 05m 09s remaining shows as 2h 05m 09s.
        if (controller.dateTime > DateTime.UtcNow)
        {
            TimeSpan ts = controller.dateTime.Subtract(DateTime.UtcNow);
            waitingTime.text = string.Format(CultureInfo.CurrentCulture, "{0}h {1:00}m {2:00}s", ts.Hours, ts.Minutes, ts.Seconds);
        }
        gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Looks the same as SetWaiting but never writes the countdown text, so the label keeps its
    /// last value.
    /// </summary>
    public void SetWaitingReplayable()
    {
        bg.gameObject.SetActive(true);
        shadow.gameObject.SetActive(true);
        bg.color = Color.black;
        unlockedIcon.gameObject.SetActive(false);
        storyBaloon.gameObject.SetActive(false);
        storyIcon.gameObject.SetActive(false);
        storyNun.gameObject.SetActive(false);
        completedIcon.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
        waitingBaloon.SetActive(true);
        waitingIcon.gameObject.SetActive(true);
        waitingTime.gameObject.SetActive(true);
        gameObject.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// This is the only state shown at 0.7 scale. The background is hidden, though its colour is
    /// still set to completedColor.
    /// </summary>
    public void SetCompletedQuest()
    {
        bg.gameObject.SetActive(false);
        shadow.gameObject.SetActive(true);
        bg.color = completedColor;
        unlockedIcon.gameObject.SetActive(false);
        storyBaloon.gameObject.SetActive(false);
        storyIcon.gameObject.SetActive(false);
        storyNun.gameObject.SetActive(false);
        completedIcon.gameObject.SetActive(true);
        arrow.gameObject.SetActive(false);
        waitingBaloon.SetActive(false);
        waitingIcon.gameObject.SetActive(false);
        waitingTime.gameObject.SetActive(false);
        gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
    }

    public void SetCompletedStory()
    {
        // Outside the Italian culture, a completed story looks like a locked dot.
        if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode != "it")
        {
            SetLocked();
            return;
        }

        bg.gameObject.SetActive(true);
        shadow.gameObject.SetActive(true);
        bg.color = completedColor;
        unlockedIcon.gameObject.SetActive(false);
        storyBaloon.gameObject.SetActive(true);
        storyIcon.gameObject.SetActive(true);
        storyNun.gameObject.SetActive(true);
        storyNun.text = controller.idStoria.ToString();
        completedIcon.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
        waitingBaloon.SetActive(false);
        waitingIcon.gameObject.SetActive(false);
        waitingTime.gameObject.SetActive(false);
        gameObject.transform.localScale = Vector3.one;
    }

}
