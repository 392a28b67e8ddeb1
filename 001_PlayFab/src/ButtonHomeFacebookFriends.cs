/*
 * Home-screen button handler: it opens the Facebook friends popup only when a saved access-token
 * key exists and the Facebook SDK reports a login; otherwise it starts a Facebook login.
 */
using UnityEngine;

public class ButtonHomeFacebookFriends : MonoBehaviour
{
    void Start()
    {
    }
    public void Buttonclick()
    {

        if (PlayerPrefs.HasKey("FacebookAccessToken") && Facebook.Unity.FB.IsLoggedIn)
        {
            FindObjectOfType<PopupController>().ShowPopupFacebookFriends();
        }
        else
        {
            FacebookManager.Instance.LoginWithFacebook();
        }
       
    }

    void AppInviteCallback(Facebook.Unity.IAppInviteResult result)
    {
        Debug.Log("AppInviteCallback: " + result.RawResult);
    }
}
