using UnityEngine;

/// <summary>
/// The health bar over a unit: the fill follows the unit's current HP, and while an attack is
/// previewed the part it would take is shown apart (damageFill) from what would remain (hpFill).
/// </summary>
public class InfoCanvasPedina_Bar : MonoBehaviour
{
	public PedinaCommon pedina;
	public Transform hpFill;
	public Transform damageFill;

	internal int previewDamage;

	public void ShowDamage(int damage)
	{
		previewDamage = damage;
		Refresh();
	}

	public void HideDamage()
	{
		previewDamage = 0;
		Refresh();
	}

	void Update()
	{
		Refresh();
	}

	void Refresh()
	{
		if (pedina == null || pedina.currentAttributes == null)
			return;
		float max = Mathf.Max(1, pedina.currentAttributes[PedinaAttribute.HP]);
		int hp = pedina.currentAttributes[PedinaAttribute.CURRENT_HP];
		int left = Mathf.Max(0, hp - previewDamage);
		if (hpFill != null)
			hpFill.localScale = new Vector3(left / max, 1, 1);
		if (damageFill != null)
			damageFill.localScale = new Vector3(Mathf.Max(0, hp) / max, 1, 1);
	}
}
