/*
 * Holds one magic sprite per element, set in the inspector, and returns the one that matches a
 * given Element.
 */
using UnityEngine;


//utility class that strore magic element sprites
public class MagicUtility : MonoBehaviour
{
    public Sprite magiaFuoco;
    public Sprite magiaGhiaccio;
    public Sprite magiaFulmine;
    public Sprite magiaLuce;
    public Sprite magiaVuoto;
    public Sprite magiaTerra;
    public Sprite magiaNone;

    //returns element sprite
    public Sprite GetSpriteFoElement(Element e)
    {
        switch (e)
        {
            case Element.FUOCO: return magiaFuoco;
            case Element.GHIACCIO: return magiaGhiaccio;
            case Element.FULMINE: return magiaFulmine;
            case Element.LUCE: return magiaLuce;
            case Element.VUOTO: return magiaVuoto;
            case Element.TERRA: return magiaTerra;
            case Element.NONE: return magiaNone;
        }
        // Reached for any element without a case; NONE gets the same sprite through its own case.
        return magiaNone;
    }
}
