/*
 * Static lookup tables filled by CardElements.Start. The extension methods index them by the
 * enum's integer value, so each array's order in the Inspector must match its enum's order.
 */
using UnityEngine;

public static class CardUtil
{
    public static GameObject[] elements;
    public static GameObject[] numbers;
    public static GameObject[] specials;
    public static MagicInfo[] magicInfos;
    public static float[] elementsSaturation;

    public static float GetSaturation(this Element element)
    {
        return elementsSaturation[(int)element];
    }

    public static GameObject ToFBX(this Element element)
    {
        return elements[(int)element];
    }

    public static GameObject ToFBX(this int number)
    {
        // The number itself is the index: a cost of 3 returns numbers[3].
        return numbers[number];
    }

    public static GameObject ToFBX(this SpecialSymbol special)
    {
        return specials[(int)special];
    }
    // The element's icon, from the element utility.
    public static Sprite ToSprite(this Element element)
    {
        return GameUtility.element.GetSpriteFoElement(element);
    }
    public static MagicInfo MagicCardInfo(this Element element)
    {
        return magicInfos[(int)element];
    }
}
