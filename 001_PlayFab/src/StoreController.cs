/*
 * Links the store scene to economy and PlayFab data. OnEnable subscribes to store-object and
 * economy events, then either requests fresh store objects or shows the cards at once, depending
 * on EconomyManager.CheckStoreData. Start picks the soft or hard currency section from
 * ScenesManager.currentOptions. When PlayFab reports store objects, the view shows the cards.
 */
using UnityEngine;

public class StoreController : MonoBehaviour {

    public StoreViewController viewController;


    void Awake()
    {
        viewController.storeController = this;
    }

    void Start()
    {
        // UserInfoPanelGUI sets these values when it loads Store_Scene; any other value leaves the
        // view's default section.
        if (ScenesManager.Instance.currentOptions == "softmoney")
        {
            viewController.GotoSoftMoney();
        }
        else if (ScenesManager.Instance.currentOptions == "hardmoney")
        {
            viewController.GoToHardMoney();
        }
    }

    void OnEnable()
    {
        PlayFabManager.Instance.GetStoreObjectsOk += StoredObjectUpdateOk;
        EconomyManager.EconomyStatusUpdated += EconomyStatusUpdate;
        // OnEnable runs before Start, so the store-data check happens before the section is
        // chosen.
        CheckStoreCardUpdate();
    }

    void OnDisable ()
    {
        // The economy event is static, so it is removed without a check; the PlayFabManager
        // instance is checked for null first.
        if (PlayFabManager.Instance != null)
        {
            PlayFabManager.Instance.GetStoreObjectsOk -= StoredObjectUpdateOk;
        }
        EconomyManager.EconomyStatusUpdated -= EconomyStatusUpdate;
    }

    // === ECONOMY METHODS ===
    private void EconomyStatusUpdate()
    {
        viewController.UpdateEconomyInfo();
    }


    // === STORE CONTROLLER METHODS ===
    public void CheckStoreCardUpdate()
    {
        // True means a refresh: the view is cleared and a request sent, and the cards appear later
        // through the GetStoreObjectsOk event. False shows the cards straight away.
        if (EconomyManager.Instance.CheckStoreData())
        {
            // Update Store Data in prepare stage before showing BUT if "ForceStoreUpdate" not presses
            ForceStoreUpdate();
        }
        else
        {
            StoredObjectUpdateOk();
        }
    }

    public void ForceStoreUpdate()
    {
        viewController.CleanScene();
        PlayFabManager.Instance.GetStoreObjects();
    }

    private void StoredObjectUpdateOk()
    {
        viewController.ShowStoreCard();
    }


    // === UI BUTTONS ===
    public void StoreClosed()
    {
        ScenesManager.Instance.LoadlLevel("Home_Scene");
    }

}
