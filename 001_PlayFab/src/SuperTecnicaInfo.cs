// One row of a special's description on a card or popup: an icon, the value shown beside it and a label.
public class SuperTecnicaInfo
{
	public UnityEngine.Sprite icon;
	public string infoValue;
	public string label;

	public SuperTecnicaInfo(UnityEngine.Sprite icon, string infoValue, string label)
	{
		this.icon = icon;
		this.infoValue = infoValue;
		this.label = label;
	}
}
