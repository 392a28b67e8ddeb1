/*
 * A PedinaCommon piece that no effect can change. It is made untargettable on start, ignores
 * heals, buffs, debuffs, explosion damage, attacks and states, and reports zero damage from any
 * attacker.
 */
using UnityEngine;

public class WallCommon : PedinaCommon {
    public bool canBeAttacked;

	public override void OnStart()
	{
		targettable = false;
	}

	public override void beHealed(int heal) {

    }
    public override void IncreaseAttribute(PedinaAttribute attribute, int val, int duration, bool removingDebuff = false, int oldValue = 0) {

    }
    public override void DecreaseAttribute(PedinaAttribute attribute, int val, int duration, bool removingBuff = false, int oldValue = 0) {

    }
    public override bool CanBeHealed() {
        return false;
    }
    public override void getExplosionDamage(int damage) {

    }
    public override void HideElement() {

    }
    public override int CalculateDamage(PedinaCommon attacker) {
        return 0;
    }
    public override void StartTurn() {

    }
    public override void beAttacked(PedinaCommon attacker) {

    }
    public override void AddState(State state, int duration) {

    }
    /// <summary>
    /// Declared here as a new virtual, not an override, so subclasses of walls can give purging a
    /// behaviour.
    /// </summary>
    public virtual void BePurged() {

    }


}
