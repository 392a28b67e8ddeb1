/// <summary>
/// Summoner special that poisons the enemy summoner by a damage picked from its ability level
/// (level 0 deals 2, level 4 deals 6) and attaches a Poison effect until aborted; score fixed at
/// 10.
/// </summary>
public class Veleno : SummonerSpecialAbility {
    /// <summary>
    /// Damages for every level of the summoner
    /// </summary>
    int[] damage = { 2, 3, 4, 5, 6 };

    public override void ApplyAbility() {
        int level = ToAbilityLevel(summoner.level);

        enemySummoner.BePoisoned(damage[level]);
        EffectManager.instance.CreateStateEffect(this.enemySummoner.gameObject, "Poison", EffectManager.UNTIL_ABORTED);
    }

    public override void PlaySound() {
        this.specialUsedSound.setParameterValue("Summoner", 4f);
        this.specialUsedSound.start();
    }

    public override int GetAbilityScore() {
        return 10;
    }
}
