/*
 * Shows a prize popup in which a balloon drops in and the coin and gem counters then count up from
 * zero. When a chest type is given, a chest model is also spawned inside the popup and shaken. The
 * two buttons end the popup: OpenNowButton passes the chest type to PopupStoreOpenChest and
 * destroys this popup, and TapToContinueButton, shown only when there is no chest, just destroys
 * it. chestType is stored so that the later tween callbacks and OpenNowButtonClick can read it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FMODUnity;
using TMPro;

public class PopupPrizeGeneric : MonoBehaviour
{
    public GameObject backgroundChest;
    public GameObject boxCoin;
    public GameObject boxGems;
    public TextMeshProUGUI coinsText;
    public TextMeshProUGUI gemsText;
    public GameObject chestPrefab;
    public GameObject TapToContinueButton;
    public GameObject OpenNowButton;
    public GameObject balloon;
    public GameObject balloonWithoutRibbon;

    private ChestType chestType;
    private ChestAnimatePrefab chestInstance;

    private FMOD.Studio.EventInstance coinGainSound;
    private FMOD.Studio.EventInstance hardGainSound;

    public void ShowPopup(int coins, int gems, ChestType chestType)
    {
        // New sound instances are created on every ShowPopup call.
        coinGainSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/coin_gain");
        hardGainSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/gems_gain");

        Vector3 originalpos = balloon.transform.position;

        //Hide buttons
        OpenNowButton.SetActive(false);
        // Both buttons stay hidden until the balloon lands.
        TapToContinueButton.SetActive(false);


        this.chestType = chestType;

        if(chestType != ChestType.NONE){
            backgroundChest.gameObject.SetActive(true);
        }else{
            backgroundChest.gameObject.SetActive(false);
        }

        // A zero or negative amount hides its box, and ShowCoins or ShowGems then skips the
        // count-up.
        if (coins <= 0)
        {
            boxCoin.SetActive(false);
        }

        if (gems <= 0)
        {
            boxGems.SetActive(false);
        }

        if (coins <= 0 && gems <= 0)
        {
            balloonWithoutRibbon.SetActive(false);
        }

        // The counters start at "+0" and count up only after the balloon lands.
        coinsText.text = String.Format("+{0:N0}", 0);
        gemsText.text = String.Format("+{0:N0}", 0);

        //Animazione pallone
        balloon.transform.DOLocalMoveY(900, 0.5f).From().SetEase(Ease.OutBack).OnComplete(( () =>
        {
           
            // Runs once the balloon is in place: From() makes it start at local y 900 and move to
            // where it already was.
            ShowCoins(coins);
            ShowGems(gems);

            //Check Chest Prize
            if (chestType != ChestType.NONE)
            {
                
                GameObject chest = Instantiate(chestPrefab, Vector3.zero, Quaternion.identity);
                foreach (Transform trans in chest.GetComponentsInChildren<Transform>(true))
                {
                    // Every child, inactive ones included, is moved to the NotificationTop layer.
                    trans.gameObject.layer = LayerMask.NameToLayer("NotificationTop");
                }

                chestInstance = chest.GetComponent<ChestAnimatePrefab>();

                chest.transform.SetParent(gameObject.transform);
                chest.transform.localScale = new Vector3(4.5f, 4.5f, 4.5f);

                // The world position is set after parenting, so the chest's place on screen does
                // not depend on the popup's transform.
                chest.transform.position = new Vector3(0, -2.2f, 20);
                chestInstance.SetChestType(chestType);
                chestInstance.EnterClosed();
                // The shake is started 1.5 s later through Invoke by method name, so ShakeChest
                // must keep that name.
                this.Invoke("ShakeChest", 1.5f);
                OpenNowButton.SetActive(true);
            }
            else
            {
                TapToContinueButton.SetActive(true);
            }
            

        } ));
    }

    private void ShakeChest(){
        chestInstance.Shake();
    }

    private void ShowCoins(int coins){
        if(coins <= 0)
            return;

        coinGainSound.start();
        // x runs from 0 to coins over 1 s after a 0.5 s delay. N0 rounds it and groups the digits,
        // so 1500 shows as "+1,500" in an English culture.
        DOTween.To(x =>
                {
                    coinsText.text = String.Format("+{0:N0}", x);
                }, 0, coins, 1f).SetDelay(0.5f).OnComplete(() =>
                {
                    coinGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                    // With a chest, finishing a count-up turns on OpenNowButton.
                    if (chestType != ChestType.NONE)
                    {
                        OpenNowButton.SetActive(true);
                    }
                });
    }

    private void ShowGems(int gems){
        if(gems <= 0)
            return;

        hardGainSound.start();
        DOTween.To(x =>
                {
                    gemsText.text = String.Format("+{0:N0}",x);
                }, 0, gems, 1f).SetDelay(0.5f).OnComplete(() =>
                {
                    hardGainSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                    if (chestType != ChestType.NONE)
                    {
                        OpenNowButton.SetActive(true);
                    }
                });
    }

    public void OpenNowButtonClick()
    {
        FindObjectOfType<PopupStoreOpenChest>().ShowPrize(chestType);
        // Destroying the popup also removes the chest, which was parented to it.
        Destroy(gameObject);
    }

    public void TapToContinueClick()
    {
        Destroy(gameObject);
    }

}
