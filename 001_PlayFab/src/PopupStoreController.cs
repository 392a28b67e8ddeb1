/*
 * Routes the store's requests to open and close its popups to the matching popup components, and
 * closes them with the Escape key. The Show and Hide methods only forward to one popup each, so
 * each popup keeps its own state and canvas. Update checks the Escape key every frame, and
 * activeSelf combines the visibility of the store popups so that Update can tell whether any of
 * them is open.
 */
using UnityEngine;

public class PopupStoreController : MonoBehaviour {
    public PopupStoreOpenChest popupOpenChest;
    public PopupStoreChest popupInfoChestConsumable;
    public PopupStoreConvertMoney popupConverMoney;
    public PopupSummoner popupSummoner;
    public PopupStoreBuyCard popupBuyCard;
    [Tooltip("Popup con le informazioni dell'utente")]
    public PopupUserInfo popupUserInfo;

    /// <summary>
    /// True when any of the five store popups is showing; popupUserInfo is not included, so Escape
    /// never closes it through Update.
    /// </summary>
    public bool activeSelf
    {
        get
        {
            if (popupOpenChest.activeSelf || popupInfoChestConsumable.activeSelf || popupConverMoney.activeSelf || popupSummoner.activeSelf || popupBuyCard.activeSelf)
            {
                return true;
            }

            return false;
        }
    }

    public void ShowConvertiblePackMoney(int index)
    {
        popupConverMoney.SetInfosbyIndex(index);
    }
    
    public void HideConvertiblePackMoney()
    {
        popupConverMoney.ButtonClosePressed();
    }

    public void ShowOpenChest()
    {
        popupOpenChest.Show();
    }

    public void ShowOpenChestCollectible(StoredChestInfo chestInfo)
    {
        popupOpenChest.ShowCollectible(chestInfo);
    }

    public void ShowOpenChestFree()
    {
        popupOpenChest.ShowFree();
    }

    public void ShowOpenChestConsumable(ChestElement chestInfo)
    {
        popupOpenChest.ShowConsumable(chestInfo);
    }

    public void ShowInfoChestConsumable(ChestElement chestInfo)
    {
        popupInfoChestConsumable.SetChestConsumable(chestInfo);
    }
    
    public void HideInfoChestConsumable()
    {
        popupInfoChestConsumable.CloseButtonPressed();
    }

    public void HideOpenChest()
    {
        popupOpenChest.Hide();
    }
    public void ShowPopupBuyCard(PedinaInfo pedina)
    {
        popupBuyCard.SetPopupPedina(pedina);
    }

    public void ShowPopupBuyRune(RuneElement runa)
    {
        popupBuyCard.SetPopupRuna(runa);
    }

    public void ShowPopupUserInfo()
    {
        popupUserInfo.Active();
    }

    public void SetPopupUserInfo(PlayFab.ClientModels.GetUserCombinedInfoResult result)
    {
        popupUserInfo.ShowPanelWithInfo(result);
    }

    public void HidePopupUserInfo()
    {
        popupUserInfo.Disactive();
    }

    public void HidePopupBuyCard()
    {
        popupBuyCard.HidePopup();
    }

    /// <summary>
    /// Escape handling is skipped for every frame in which a TutorialSeiSempreTu exists in the
    /// scene, active or not, so the tutorial keeps control of the popups; FindObjectOfType runs on
    /// each frame.
    /// </summary>
    void Update()
    {
        TutorialSeiSempreTu tutorial = FindObjectOfType<TutorialSeiSempreTu>();
        if (tutorial != null)
        {
            return;
        }

        #region Check Escape
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Only the first open popup in this fixed order is closed per key release. The
            // open-chest popup comes first and returns without closing, so while it is open Escape
            // also leaves any popup underneath it open.
            if (activeSelf)
            {
                if (popupOpenChest.activeSelf)
                {
                    return;
                }
                if (popupInfoChestConsumable.activeSelf)
                {
                    HideInfoChestConsumable();
                    return;
                }
                if (popupConverMoney.activeSelf)
                {
                    HideConvertiblePackMoney();
                    return;
                }
                if (popupSummoner.activeSelf)
                {
                    popupSummoner.HideAllPopup();
                    return;
                }
                if (popupBuyCard.activeSelf)
                {
                    popupBuyCard.HidePopup();
                    return;
                }
            }
        }
        #endregion
    }
}
