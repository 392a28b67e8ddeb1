/*
 * Shows a confirmation for buying a coin pack with hard money. SetInfosbyIndex fills the dialog
 * for one pack and stores its index and cost, and ButtonBuyPressed later reads those two fields,
 * so it must not be called before a pack has been set.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class PopupStoreConvertMoney : MonoBehaviour {
    public Sprite[] imageCoinsCosts;
    public Image imageCoins;
    public TextMeshProUGUI textQuestion;
    public TextMeshProUGUI textCost;
    public GameObject canvas;
    private int cost;
    private int index;

    public bool activeSelf
    {
        get
        {
            return canvas.activeSelf;
        }
    }

    /// <summary>
    /// The index must be valid for imageCoinsCosts and for EconomyManager's packs. The cost turns
    /// red when it is greater than the current hard money, so equal money shows white.
    /// </summary>
    public void SetInfosbyIndex(int index)
    {
        this.index = index;
        imageCoins.sprite = imageCoinsCosts[this.index];
        textQuestion.text = String.Format("{0} {1} {2} {3}", LanguageManager.Instance.GetTextValue("POPUP_MONEY_QUESTION_1"), EconomyManager.Instance.NumOfCoinsForPack(this.index), LanguageManager.Instance.GetTextValue("POPUP_MONEY_QUESTION_2"), LanguageManager.Instance.GetTextValue("POPUP_MONEY_QUESTION_3"));
        cost = EconomyManager.Instance.CostOfCoinsForPack(this.index);
        textCost.text = cost.ToString();
        if (cost > EconomyManager.Instance.GetHardMoney())
        {
            textCost.color = Color.red;
        }
        else
        {
            textCost.color = Color.white;
        }
        canvas.SetActive(true);
    }

    /// <summary>
    /// The cost is checked again against the balance at the moment of the press, because it may
    /// have changed while the dialog was open. The canvas closes whether the purchase succeeds or
    /// the empty-money notice is shown.
    /// </summary>
    public void ButtonBuyPressed()
    {
        if (cost > EconomyManager.Instance.GetHardMoney())
        {
            NotificationManager.Instance.ShowNotificationEmptyMoney(true);
        }
        else
        {
            EconomyManager.Instance.BuySoftMoneyPack(index);
            NotificationManager.Instance.ShowVideoRewardPopup(EconomyManager.Instance.NumOfCoinsForPack(index));
        }
        canvas.SetActive(false);
    }
    
    public void ButtonClosePressed()
    {
        canvas.SetActive(false);
    }
}
