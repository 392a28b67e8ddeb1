/*
 * Gives every piece the summoner has on the field a SHIELD state, then calls the summoner's
 * GetShield. Sound and score follow the same piece-count rules as Abyss.
 */
using UnityEngine;

public class AreaShield : SummonerSpecialAbility
{
    public override void ApplyAbility()
    {
        foreach (var pedina in summoner.GetPedineInCampo())
        {
            pedina.AddState(State.SHIELD, -1);
        }

        //Sfruttare questa animazione
        summoner.GetShield();
    }

    public override void PlaySound()
    {
        var numOfPedine = summoner.GetPedineInCampo().Count;

        // With no pieces on the field, no branch runs, so the event starts with whatever parameter
        // value it already had.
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
        var score = summoner.GetPedineInCampo().Count * 3;
        if (score > 10)
            score = 10;

        return score;
    }
}
