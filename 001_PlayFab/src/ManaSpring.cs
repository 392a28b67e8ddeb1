/*
 * ElementSpecial that is always usable and scores 0. Applying it flies a particle to the summoner
 * over 0.3 seconds, then adds 2 mana.
 */
using DG.Tweening;
using UnityEngine;

public class ManaSpring : ElementSpecial
{
    public ManaSpring()
    {
    }

    public override void ApplyAbility()
    {
        GameObject part = Instantiate(ParticlesManager.Instance.elementsParticles[2], transform.position, Quaternion.identity);
        part.transform.DOMove(summoner.transform.position, 0.3f).OnComplete(() => { summoner.IncreaseMana(2); });
    }

    public override bool CanApplySpecial()
    {
        return true;
    }

    public override int GetSpecialScore()
    {
        return 0;
    }
}
