/*
 * Forwards presses from each panel in chestPanelArray to the store popup, which then shows that
 * panel's chestInfo. Handlers are attached in OnEnable and removed in OnDisable, so a disabled
 * store ignores presses and each enable adds exactly one handler per panel.
 */
using UnityEngine;

public class PanelChestStore : MonoBehaviour
{
    public PanelSingleChestConsumable[] chestPanelArray;

    private PopupStoreController popupController;

    private void Awake()
    {
        popupController = FindObjectOfType<PopupStoreController>();
    }

    void OnEnable()
    {
        foreach (PanelSingleChestConsumable chestPanel in chestPanelArray)
        {
            chestPanel.SingleChestPressed += ChestConsumablePressed;
        }
    }

    void OnDisable()
    {
        foreach (PanelSingleChestConsumable chestPanel in chestPanelArray)
        {
            chestPanel.SingleChestPressed -= ChestConsumablePressed;
        }
    }

    private void ChestConsumablePressed(PanelSingleChestConsumable chestPanel)
    {
        popupController.ShowInfoChestConsumable(chestPanel.chestInfo);
    }
}
