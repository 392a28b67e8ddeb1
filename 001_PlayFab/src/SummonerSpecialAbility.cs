/*
 * Base class for a summoner's special. `Initialize` stores the summoner and its enemy and creates
 * a sound instance. The virtual hooks do nothing by default.
 */
using UnityEngine;

public class SummonerSpecialAbility : MonoBehaviour
{
    internal SummonerScript summoner;
    internal SummonerScript enemySummoner;
    public FMOD.Studio.EventInstance specialUsedSound;

    public void Initialize(SummonerScript summoner)
    {
        this.summoner = summoner;
        enemySummoner = summoner.enemySummoner;
        specialUsedSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/summonet_special");
    }

    public virtual void ApplyAbility()
    {

    }

    public virtual void PlaySound()
    {

    }

    public virtual int GetAbilityScore()
    {
        return 0;
    }

    public static int ToAbilityLevel(int level)
    {
        // Integer division halves the level and rounds down, e.g. 5 gives 2.
        return level / 2;
    }
}
