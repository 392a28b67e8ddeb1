using UnityEngine;


//utility class that help to manage element sprites and show it in UI
public class ElementUtility : MonoBehaviour
{
    public Sprite elementFuoco;
    public Sprite elementGhiaccio;
    public Sprite elementFulmine;
    public Sprite elementLuce;
    public Sprite elementVuoto;
    public Sprite elementTerra;
    public Sprite elementNone;

    //return sprite for given element
    public Sprite GetSpriteFoElement(Element e)
    {
        switch (e)
        {
            case Element.FUOCO: return elementFuoco;
            case Element.GHIACCIO: return elementGhiaccio;
            case Element.FULMINE: return elementFulmine;
            case Element.LUCE: return elementLuce;
            case Element.VUOTO: return elementVuoto;
            case Element.TERRA: return elementTerra;
            case Element.NONE: return elementNone;
        }
        return elementNone;
    }
}
