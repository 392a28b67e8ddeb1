/*
 * Colours a quality button's Image green when the saved quality equals its own level and red
 * otherwise, checking again every frame.
 */
using UnityEngine;

public class QualityButton : MonoBehaviour {

    public int quality;

    private void Update()
    {
        if (SaveManager.Instance.GetQuality() == quality)
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.green;
        }
        else
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.red;
        }
    }
}
