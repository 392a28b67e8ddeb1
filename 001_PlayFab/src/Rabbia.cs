/*
 * Summoner special ability that raises the attack of every piece the summoner has on the field,
 * scaled by ability level. It also picks its sound and its AI score from how many pieces are on
 * the field.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rabbia : SummonerSpecialAbility
{
    /// <summary>
    /// Indexed by ToAbilityLevel(summoner.level), so ability level 2 gives +5 attack. The array has
    /// five entries, so the index has to fall between 0 and 4.
    /// </summary>
    internal int[] damage = { 1, 3, 5, 7, 9};
   public override void ApplyAbility()
   {
        int abilityLvl = ToAbilityLevel(summoner.level);
        List<PedinaCommon> pedineInCampo = summoner.GetPedineInCampo();
        foreach (PedinaCommon pc in pedineInCampo)
        {
            pc.IncreaseAttribute(PedinaAttribute.ATTACK, damage[abilityLvl], -1, false, 0);

        }
   }

    public override void PlaySound()
    {
        int numPedineInCampo = summoner.GetPedineInCampo().Count;

        // The sound parameter is 3, 3.1 or 3.2 for one, two, or three or more pieces. With no
        // pieces the parameter is left as it was and the sound still starts.
        if (numPedineInCampo == 1)
        {
            specialUsedSound.setParameterValue("Summoner", 3f);
        }
        else if (numPedineInCampo == 2)
        {
            specialUsedSound.setParameterValue("Summoner", 3.1f);
        }
        else if (numPedineInCampo >= 3)
        {
            specialUsedSound.setParameterValue("Summoner", 3.2f);
        }

        specialUsedSound.start();
    }

    public override int GetAbilityScore()
    {
        // The score is 3 per piece, capped at 10: three pieces give 9, and four give 12, which is
        // cut to 10.
        int abilityScore = summoner.GetPedineInCampo().Count * 3;
        if (abilityScore > 10) abilityScore = 10;
        return abilityScore;
    }
}
