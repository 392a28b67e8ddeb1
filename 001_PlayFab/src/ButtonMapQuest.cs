/*
 * Map quest button that toggles interactability together with its icon's visibility; pressing it
 * only writes a log message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMapQuest : MonoBehaviour
{

    public Image icon;

    public void EnableButton()
    {
        GetComponent<Button>().interactable = true;
        icon.gameObject.SetActive(true);
    }

    public void DisableButton()
    {
        GetComponent<Button>().interactable = false;
        icon.gameObject.SetActive(false);
    }

    public void ButtonStorePressed()
    {
        Debug.Log("Premuto il bottone Quest");
    }

}
