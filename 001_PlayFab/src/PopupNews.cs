/*
 * Shows or hides a single canvas by toggling its active state.
 */
using UnityEngine;

public class PopupNews : MonoBehaviour
{
    public GameObject canvas;

    public void Show()
    {
        canvas.SetActive(true);
    }
    
    public void Hide()
    {
        canvas.SetActive(false);
    }
}
