/*
 * Shows a unit's deck avatar for its current level on a background tinted by its element.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardSmallPrefab : MonoBehaviour {
    public Image character;
    public Image bg;

    public void SetCharacter(PedinaInfo p)
    {
        character.sprite = p.avatarsDeck[p.level];
        bg.color = GameUtility.color.GetElementColor(p.element);
    }
}
