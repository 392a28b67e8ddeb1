/*
 * Serves as a scene-wide lookup table that turns game enums into the colors, gradients and icon
 * sprites set in the inspector. Awake stores the component in the static instance, and with
 * ExecuteInEditMode that also happens in the editor, so other code reaches it through
 * ColorUtility.instance. Each Get method is a switch that falls back to a default for values it
 * has no case for. ColorToHex and HexToColor convert between a color and a six-digit RGB hex
 * string, dropping alpha one way and forcing it opaque the other.
 */
using System.Globalization;
using UnityEngine;

//utility class that manage element colors
[ExecuteInEditMode]
public class ColorUtility : MonoBehaviour
{
    /// <summary>
    /// One three-stop gradient per element; GetElementColor reads only the mid stop.
    /// </summary>
    [Header("Gradienti elementi.", order =1)]
    //basic values
    public ElementGradient fuoco;
    public ElementGradient ghiaccio;
    public ElementGradient terra;
    public ElementGradient fulmine;
    public ElementGradient vuoto;
    public ElementGradient luce;

    //sprites refs
    [Header("Icone delle super tecniche", order =1)]
    public Sprite cross;
    public Sprite targetNumber;
    public Sprite singleDamage;
    public Sprite absorb;
    public Sprite counterAttack;
    public Sprite attackBuff;
    public Sprite hpDebuff;
    public Sprite areaDamage;
    public Sprite immobilize;
    public Sprite knockBack;
    public Sprite revive;
    public Sprite blank;

    /// <summary>
    /// Set in Awake; if several of these components exist, the one that awakes last is the one kept
    /// here.
    /// </summary>
    public static ColorUtility instance;

    [Header("Colori delle classi.", order =1)]
    public Color warriorColor = new Color(1f, 52f / 255f, 52f / 255f, 1f);
    public Color rangerColor = new Color(0f, 223f / 255f, 1f, 1f);
    public Color defenceColor = new Color(0f, 1f, 46f / 255f, 1f);
    public Color magicColor = new Color(1, 52f / 255f, 232f / 255f, 1f);

    [Header("Colori degli attributi.", order =1)]
    public Color speedColor = new Color(190f / 255, 11f/255f, 200f/255f, 1f);
    public Color attackColor = new Color(195f / 255f, 41f / 255f, 35f / 255f, 1f);
    public Color lifeColor = new Color(57f / 255f, 170f / 255f, 80 / 255f, 1f);
    public Color attackCountColor = new Color(200 / 255f, 152f / 255f, 0f / 255f, 1f);


    [Header("Bottoni", order =1)]
    public Color buttonGreen = new Color(30f / 255f, 1f, 0f / 255f, 1f);
    public Color buttonBlue = new Color(83 / 255f, 113f / 255f, 134f / 255f, 1f);

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Only ATTACK, CURRENT_HP and HP have cases, both HP kinds share lifeColor, and every other
    /// attribute gets white.
    /// </summary>
    public Color GetAttributeColor(PedinaAttribute attribute)
    {
        switch (attribute)
        {
            case PedinaAttribute.ATTACK: return attackColor;
            case PedinaAttribute.CURRENT_HP: return lifeColor;
            case PedinaAttribute.HP: return lifeColor;
        }
        return Color.white;
    }

    public Color GetCategoryColor(Category category)
    {
        switch (category)
        {
            case Category.ATTACK: return warriorColor;
            case Category.RANGE: return rangerColor;
            case Category.DEFENCE: return defenceColor;
            case Category.MAGIC: return magicColor;
        }
        return Color.white;
    }

    public Color GetElementColor(Element e)
    {
        ElementGradient gradient = GetElementGradient(e);
        return gradient.mid;
    }

    /// <summary>
    /// Any element without a case, such as NONE, falls back to the luce gradient.
    /// </summary>
    public ElementGradient GetElementGradient(Element e)
    {
        switch (e)
        {
            case Element.FULMINE: return fulmine;
            case Element.FUOCO: return fuoco;
            case Element.GHIACCIO: return ghiaccio;
            case Element.LUCE: return luce;
            case Element.TERRA: return terra;
            case Element.VUOTO: return vuoto;
        }
        return luce;
    }

    /// <summary>
    /// Heal uses the cross sprite and Shield the absorb sprite; any filter without a case gets
    /// blank.
    /// </summary>
    public Sprite GetSpecialActionIcon(FilterTypes ft)
    {
        switch (ft)
        {
            case FilterTypes.Area_Damage: return areaDamage;
            case FilterTypes.Attack_Buff: return attackBuff;
            case FilterTypes.Damage: return singleDamage;
            case FilterTypes.Heal: return cross;
            case FilterTypes.Immobilize: return immobilize;
            case FilterTypes.KnockBack: return knockBack;
            case FilterTypes.Revive: return revive;
            case FilterTypes.Shield: return absorb;
            case FilterTypes.TargetNumber: return targetNumber;
            case FilterTypes.Counter: return counterAttack;
        }
        return blank;
    }

    /// <summary>
    /// Writes each channel as two uppercase hex digits and ignores alpha, e.g. Color32(255, 128, 0,
    /// 40) gives "FF8000".
    /// </summary>
    public string ColorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    /// <summary>
    /// Reads the first six characters as RR, GG, BB and sets alpha to 255, e.g. "FF8000" gives
    /// (255, 128, 0, 255); a leading '#' or fewer than six characters makes byte.Parse or Substring
    /// throw.
    /// </summary>
    public Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }
}

[System.Serializable]
public class ElementGradient
{
    public Color high;
    public Color mid;
    public Color low;
}
