/*
 * A summoner ability that lowers the special-ability cooldown of entries in GetPedineInCampo(), up
 * to a cap set by ability level. It also plays a sound whose parameter depends on how many entries
 * are on the field, and reports a score for the ability. ApplyAbility walks the list once and
 * skips entries whose MissintTurns() is zero. For each entry it does change, it refreshes the slot
 * display and spawns particles.
 */
using UnityEngine;

public class Cura : SummonerSpecialAbility {

    /// <summary>
    /// Cap on affected entries, indexed by ToAbilityLevel's result, so that result must lie in 0 to
    /// 4; for example, index 2 allows 3 entries.
    /// </summary>
    int[] pedine = { 2, 3, 3, 4, 4 };

    public override void ApplyAbility()
    {
        int lvl = ToAbilityLevel(summoner.level);

        // i counts entries changed and j walks the list, and the loop ends when either runs out:
        // with a cap of 2 and four eligible entries, only the first two in list order are reduced.
        for (int i = 0, j = 0; j < summoner.GetPedineInCampo().Count && i < pedine[lvl]; j++)
        {
            // Entries with zero remaining turns are skipped and do not count toward the cap.
            if (summoner.GetPedineInCampo()[j].specialAbility.MissintTurns() != 0)
            {
                i++;
                summoner.GetPedineInCampo()[j].specialAbility.DecreaseCooldown();
               
                // When myslot is null, only the cooldown and the particles change.
                if (summoner.GetPedineInCampo()[j].myslot != null)
                {
                    summoner.GetPedineInCampo()[j].myslot.UpdateSpecialCoolDown();
                }

                Instantiate(ParticlesManager.Instance.cooldownDecreased, summoner.GetPedineInCampo()[j].transform.position, Quaternion.identity);
            }
        }

    }

    // Only in "Vittoria"
    public override void PlaySound()
    {
        int numPedineInCampo = summoner.GetPedineInCampo().Count;

        if (numPedineInCampo == 1)
        {
            // [2.0 - 2.1] => Skill "Cura" para.1
            specialUsedSound.setParameterValue("Summoner", 2f);
        }
        else if (numPedineInCampo == 2)
        {
            // [2.1 - 2.2] => Skill "Cura" para.2
            specialUsedSound.setParameterValue("Summoner", 2.1f);
        }
        else if (numPedineInCampo >= 3)
        {
            // [2.2 - 2.3] => Skill "Cura" para.3
            specialUsedSound.setParameterValue("Summoner", 2.2f);
        }

        // Play
        specialUsedSound.start();
    }

    /// <summary>
    /// Estimates 3 per field entry, capped at 10; for example, 4 entries give 12, which is returned
    /// as 10.
    /// </summary>
    public override int GetAbilityScore()
    {
        // stima punti alzati : 3 per ogni pedina
        int score = summoner.GetPedineInCampo().Count * 3;

        // key limit
        if (score > 10)
            score = 10;

        return score;
    }
}
