using UnityEngine;

//The class represents magic offensive/defensvive specials abilities.
[System.Serializable]
public class MagicInfo : ScriptableObject
{
	public ElementSpecial ability;
	public Sprite avatar;
	public Element element;
	public SpecialSymbol specialSymbol;

}
