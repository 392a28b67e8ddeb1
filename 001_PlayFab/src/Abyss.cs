/*
 * Plays the summoner special's sound with a "Summoner" parameter chosen from how many pieces are
 * on the field, and scores the ability by that count; ApplyAbility has an empty body.
 */
using UnityEngine;

public class Abyss : SummonerSpecialAbility
{

    public override void ApplyAbility()
    {

    }

    public override void PlaySound()
    {


        var numOfPedine = summoner.GetPedineInCampo().Count;

        if (numOfPedine == 1)
            specialUsedSound.setParameterValue("Summoner", 2);
        else if (numOfPedine == 2)
            specialUsedSound.setParameterValue("Summoner", 2.1f);
        else if (numOfPedine >= 3)
            specialUsedSound.setParameterValue("Summoner", 2.2f);

        specialUsedSound.start();
    }

    public override int GetAbilityScore()
    {
        // Three points per piece, capped at 10: four pieces give 12, which is returned as 10.
        var score = summoner.GetPedineInCampo().Count * 3;
        if (score > 10)
            score = 10;

        return score;
    }
}
