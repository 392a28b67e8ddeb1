/*
 * Enabling or disabling shows or hides only the icon, leaving any Button untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMapStorePlus : MonoBehaviour
{
    public Image icon;

    public void EnableButton()
    {
        icon.gameObject.SetActive(true);
    }

    public void DisableButton()
    {
        icon.gameObject.SetActive(false);
    }
}
