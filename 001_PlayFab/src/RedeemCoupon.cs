/*
 * Handles the coupon field's submit action. One fixed code toggles a debugMenu flag in the local
 * user data. Codes of ten characters or fewer are rejected with a message, and longer ones are
 * sent to PlayFabManager for redemption.
 */
using UnityEngine;

public class RedeemCoupon : MonoBehaviour {

    public UnityEngine.UI.InputField inputField;
    public UnityEngine.UI.Button button;

    public void RedeemCode()
    {
        string couponCode = inputField.text;
        Debug.Log("Code: " + couponCode);

        if (couponCode == "biricchino")
        {
            // The entry is added as "true" if it is missing, and otherwise flipped between "true"
            // and "false". This branch only edits the in-memory dictionary and makes no server
            // call.
            if (!PlayFabManager.Instance.userData.ContainsKey("debugMenu"))
            {
                PlayFabManager.Instance.userData.Add("debugMenu", new PlayFab.ClientModels.UserDataRecord() { Value = "true" });
            }else
            {
                if (PlayFabManager.Instance.userData["debugMenu"].Value == "true")
                    PlayFabManager.Instance.userData["debugMenu"].Value = "false";
                else
                    PlayFabManager.Instance.userData["debugMenu"].Value = "true";
            }
        }else
        {
            // Ten or fewer characters is treated as invalid, so the shortest code sent is 11
            // characters long.
            if(couponCode.Length <= 10)
            {
                NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("ERROR_MSG_COUPON_CODE"));
            } else
            {
                // The button is disabled while the request is pending and re-enabled in both
                // callbacks, which blocks repeat submits. On success, closing the dialogue cleans
                // the scene and restarts the game.
                button.interactable = false;
                PlayFabManager.Instance.RedeemCoupon(couponCode, (result) => {

                    NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("CONGRATULATIONS_MSG_COUPON_REDEEM"), Character.ALLEN_LAUGHING, Side.LEFT, true, false, false).AddEvent(delegate {
                        ScenesManager.Instance.CleanSceneAndRestartGame();
                    });
                    button.interactable = true;
                }, (error) => {
                    NotificationManager.Instance.ShowMessageWithAnimation(error.ErrorMessage);
                    button.interactable = true;
                });
            }
        }
        
        
    }

}
