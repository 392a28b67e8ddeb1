using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelChestHome : MonoBehaviour
{
    //This array contain each panel of the scollable chest easy game_object or script
    //In the UI i use a grid layout so i have a fix number of panal
    //you can easy add more panel in the UI and increase the length of this array
    public PanelSingleChest[] chestPanelArray;
    PopupController popupController;

    


    private void Awake()
    {
        popupController = FindObjectOfType<PopupController>();
    }
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a hidden panel never refreshes. Every
    /// enable rebuilds the panels from scratch.
    /// </summary>
    private void OnEnable()
    {
        ChestUtility.ChestInfoUpdated += ChestInfoUpdated;
        SetChests();
    }

    private void OnDisable()
    {
        ChestUtility.ChestInfoUpdated -= ChestInfoUpdated;
    }

    /// <summary>
    /// Handlers are removed before every rebuild so they don't stack. Removing a handler that was
    /// never added does nothing.
    /// </summary>
    void CleanScene()
    {
        foreach (PanelSingleChest c in chestPanelArray)
        {
            c.CleanChest();
            c.SingleChestPressed -= ChestCollectiblePressed;
        }
    }

    void ChestInfoUpdated()
    {
        SetChests();
    }
    void SetChests()
    {

        CleanScene();
        if (GameUtility.chest == null)
            return;
        //This function take all the active chest and create for each "single panel chest"

        List<StoredChestInfo> list = GameUtility.chest.notFreeChestList;
        // Sorted by dataWin in ascending order. Chest i always goes to panel i.
        list.Sort((StoredChestInfo x, StoredChestInfo y) => x.dataWin.CompareTo(y.dataWin));

        for (int i = 0; i < chestPanelArray.Length; i++)
        {
            //i can't create more chest so if the number of chest >= number of panel i can stop the cycle for
            if (i >= list.Count)
            {
                break;
            }

            // A new chest leaves its panel empty here until ShowNewChest fills that same index.
            if (list[i].isNew)
                continue;

            //i set each info of the single chest and add an event to handle ontap of one panel (so if i tap one chest i can know which one i selected)
            chestPanelArray[i].SetChestInfo(list[i]);
            
            chestPanelArray[i].SingleChestPressed += ChestCollectiblePressed;
        }
    }

    public void ShowNewChest() {
        List<StoredChestInfo> list = GameUtility.chest.notFreeChestList;
        list.Sort((StoredChestInfo x, StoredChestInfo y) => x.dataWin.CompareTo(y.dataWin));

        for (int i = 0; i < list.Count; i ++)
        {
            if (!list[i].isNew)
                continue;

            //i set each info of the single chest and add an event to handle ontap of one panel (so if i tap one chest i can know which one i selected)
            chestPanelArray[i].SetChestInfo(list[i]);

            chestPanelArray[i].SingleChestPressed += ChestCollectiblePressed;
        }
        // After they are shown, every chest is marked not new, so the next SetChests lists them
        // normally.
        GameUtility.chest.SetAllChestNotNew();
    }

    /// <summary>
    /// Available chests open the open-chest popup; all others open the info popup.
    /// </summary>
    public void ChestCollectiblePressed(PanelSingleChest chestPanel)
    {
        if (chestPanel.isAvailable)
        {
            popupController.ShowOpenChestCollectible(chestPanel.chestInfo);
        }
        else {
            popupController.ShowInfoChestCollectible(chestPanel.chestInfo);
        }
    }
}
