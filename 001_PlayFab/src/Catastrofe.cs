using System.Collections.Generic;

/// <summary>
/// Summoner special: every enemy unit on the field takes the damage of the summoner's ability level.
/// </summary>
public class Catastrofe : SummonerSpecialAbility
{
	public int[] damage = { 2, 3, 4, 5, 6 };

	public override void ApplyAbility()
	{
		int level = ToAbilityLevel(summoner.level);
		foreach (PedinaCommon pc in new List<PedinaCommon>(enemySummoner.GetPedineInCampo()))
			pc.getExplosionDamage(damage[level]);
	}

	public override void PlaySound()
	{
		specialUsedSound.setParameterValue("Summoner", 2f);
		specialUsedSound.start();
	}

	// Three points per enemy unit on the field, capped at 10.
	public override int GetAbilityScore()
	{
		return UnityEngine.Mathf.Min(10, enemySummoner.GetPedineInCampo().Count * 3);
	}
}
