/*
 * Five element abilities a summoner can cast, built on a base with warning defaults. Initialize
 * must run first, because it stores the caster and its enemy, and every subclass reads those
 * fields. Each subclass pairs ApplyAbility with CanApplySpecial and GetSpecialScore. The score is
 * 10 exactly when CanApplySpecial is true, and 0 otherwise. Bolt, Hibernate and Fireball act on
 * the enemy summoner's side, while EarthShield and Vuoto act on the caster's own units.
 */
using UnityEngine;
using SmartLocalization;

public class ElementSpecial : MonoBehaviour
{
    /// <summary>
    /// Both fields stay null until Initialize is called.
    /// </summary>
    internal SummonerScript summoner;
    internal SummonerScript enemySummoner;

    public void Initialize(SummonerScript summoner)
    {
        this.summoner = summoner;
        // The enemy reference is read once here, so a later change to the summoner's enemySummoner
        // is not seen.
        this.enemySummoner = summoner.enemySummoner;
    }

    public virtual void ApplyAbility()
    {
        Debug.LogWarning("Element Special Non Implemented");
    }

    public virtual bool CanApplySpecial()
    {
        Debug.LogWarning("Element Special check Non Implemented");
        return false;
    }

    public virtual int GetSpecialScore()
    {
        return 0;
    }
}

public class Bolt : ElementSpecial
{
    int damage = 3;

    public override void ApplyAbility()
    {
        // The Familiar Legacy casts it when its lightning familiar falls, also with no enemy unit on the board: then it does nothing.
        PedinaCommon unit = enemySummoner.GetRandomUnit(false);
        if (unit == null)
            return;

        // Deals explosion damage equal to the unit's current HP.
        unit.getExplosionDamage(unit.currentAttributes[PedinaAttribute.CURRENT_HP]);

        Instantiate(ParticlesManager.Instance.elementsParticles[3], unit.transform.position, Quaternion.identity);
    }

    public override bool CanApplySpecial()
    {
        return enemySummoner.GetRandomUnit(false) != null;
    }

    public override int GetSpecialScore()
    {
        if (enemySummoner.GetRandomUnit(false) != null)
        {
            return 10;
        }

        return 0;
    }
}

public class EarthShield : ElementSpecial
{
    public override void ApplyAbility()
    {
        // A boss casts it every turn, also when each unit has its shield: then it does nothing.
        PedinaCommon unit = summoner.GetRandomUnitWithNoState(State.SHIELD);
        if (unit != null)
            unit.AddState(State.SHIELD, -1);
    }

    public override bool CanApplySpecial()
    {
        return summoner.GetRandomUnitWithNoState(State.SHIELD) != null;
    }

    public override int GetSpecialScore()
    {
        if (summoner.GetRandomUnitWithNoState(State.SHIELD) != null)
        {
            return 10;
        }

        return 0;
    }
}

public class Fireball : ElementSpecial
{
    public override void ApplyAbility()
    {
        // Example with maxHp 30: 4.5 + 0.5 truncates to 5. With maxHp 20: 3 + 0.5 truncates to 3.
        enemySummoner.BeAttacked((int)((enemySummoner.maxHp * 0.15f) + 0.5f));                          //15% e round up

        Instantiate(ParticlesManager.Instance.elementsParticles[5], enemySummoner.transform.position, Quaternion.identity);
    }

    public override bool CanApplySpecial()
    {
        return true;
    }

    public override int GetSpecialScore()
    {
        return 10;
    }
}

public class Hibernate : ElementSpecial
{
    public override void ApplyAbility()
    {
        PedinaCommon unit = enemySummoner.GetRandomUnitWithNoState(State.HIBERNATE);

        if (unit == null)
            return;

        // CardSpecial refuses to use the special of a card in the HIBERNATE state.
        unit.AddState(State.HIBERNATE, 2);

        Instantiate(ParticlesManager.Instance.elementsParticles[4], unit.transform.position, Quaternion.identity);
    }

    public override bool CanApplySpecial()
    {
        return enemySummoner.GetRandomUnitWithNoState(State.HIBERNATE) != null;
    }

    public override int GetSpecialScore()
    {
        if (enemySummoner.GetRandomUnitWithNoState(State.HIBERNATE) != null)
        {
            return 10;
        }

        return 0;
    }
}

public class Vuoto : ElementSpecial
{
    public override void ApplyAbility()
    {
        // Picks one of the caster's units whose special is not ready and lowers its cooldown. The
        // slot display is refreshed only when the unit has one.
        PedinaCommon unit = summoner.GetRandomUnitWithNoSpecialReady();

        if (unit == null)
            return;

        unit.specialAbility.DecreaseCooldown();

        if (unit.myslot != null)
            unit.myslot.UpdateSpecialCoolDown();

        Instantiate(ParticlesManager.Instance.elementsParticles[1], unit.transform.position, Quaternion.identity);
    }

    public override bool CanApplySpecial()
    {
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
