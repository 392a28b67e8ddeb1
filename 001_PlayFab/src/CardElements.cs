/*
 * On Start, copies the arrays set in the Inspector into CardUtil's static tables, so CardUtil's
 * lookups work only after this Start has run.
 */
using UnityEngine;

public class CardElements : MonoBehaviour
{
    public GameObject[] elements;
    public GameObject[] numbers;
    public GameObject[] specials;
    public MagicInfo[] magicInfos;
    public float[] elementsSaturation;

    void Start()
    {
        CardUtil.elements = elements;
        CardUtil.numbers = numbers;
        CardUtil.specials = specials;
        CardUtil.magicInfos = magicInfos;
        CardUtil.elementsSaturation = elementsSaturation;
    }
}
