/*
 * An element special for a summoner. It takes the first SEISHIN pedina in the field, lowers its
 * special cooldown, refreshes its slot's cooldown display when it has a slot and spawns a particle
 * effect at its position; with no SEISHIN pedina it does nothing.
 */
using UnityEngine;

public class VuotoSeishin : ElementSpecial
{
    public override void ApplyAbility()
    {
        PedinaCommon pedinaScelta = null;

        foreach (PedinaCommon pedina in summoner.GetPedineInCampo())
        {
            if (pedina.info.breed == Breed.SEISHIN)
            {
                pedinaScelta = pedina;
                break;
            }
        }

        if (pedinaScelta == null)
            return;

        pedinaScelta.specialAbility.DecreaseCooldown();
        if (pedinaScelta.myslot != null)
        {
            pedinaScelta.myslot.UpdateSpecialCoolDown();
        }
        Instantiate(ParticlesManager.Instance.elementsParticles[1], pedinaScelta.transform.position, Quaternion.identity);
    }

    public override bool CanApplySpecial()
    {
        // Available, and scored 10 instead of 0, when the summoner returns some unit whose special
        // is not ready.
        return summoner.GetRandomUnitWithNoSpecialReady() != null;
    }

    public override int GetSpecialScore()
    {
        if (summoner.GetRandomUnitWithNoSpecialReady() != null)
        {
            return 10;
        }

        return 0;
    }
}
