/*
 * Shows or hides a card's value display by toggling each direct child object and, separately, the
 * avatar Image component.
 */
using UnityEngine.UI;
using UnityEngine;

public class ValoriCartaContainer : MonoBehaviour
{
    public Text mana;
    public Text hp;
    public Text level;
    public Text attack;
    public Image avatar;
    public Image backgroundAvatar;

    public void deactivateAll()
    {
        // Only direct children are toggled; deeper descendants follow their parent's active state.
        foreach (Transform t in transform)
            t.gameObject.SetActive(false);
        avatar.enabled = false;
    }

    public void EvokedView()
    {
    }

    public void activateAll()
    {
        foreach (Transform t in transform)
            t.gameObject.SetActive(true);
        avatar.enabled = true;
    }

}
