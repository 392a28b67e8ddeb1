using UnityEngine;

/// <summary>
/// Seishin's special: brings back its summoner's last fallen unit, at the Seishin's own level.
/// </summary>
public class Revive : UnitSpecialAbility {

	public override void ApplySpecialAction(PedinaCommon mySelf)
	{
		mySelf.summoner.ResuscitaUltimaPedinaMorta(mySelf.info.level);
		startCoolDown();
	}

	/// <summary>
	/// There is something to bring back while its summoner has a fallen unit.
	/// </summary>
	public override bool HasTarget()
	{
		return pedina.summoner.GetPedineMorteCount() > 0;
	}
}
