using UnityEngine;

/// <summary>
/// Plays every child particle system with the effect: emission on from the start of each use, off
/// when the fade-out begins so the last particles die out, and all stopped and cleared when the
/// effect goes back to the pool.
/// </summary>
public class EffectBaseDefaultParticles : EffectBase
{
	private ParticleSystem[] _particles;

	protected override void Initialize() {
		base.Initialize();

		_particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem ps in _particles) {
			var emission = ps.emission;
			emission.enabled = true;
			ps.Play(false);
		}
	}

	protected override void Update_FADEOUT() {
		base.Update_FADEOUT();

		if (_particles == null)
			return;
		foreach (ParticleSystem ps in _particles) {
			var emission = ps.emission;
			emission.enabled = false;
		}
	}

	public override IPoolable PushInPool() {
		if (_particles != null) {
			foreach (ParticleSystem ps in _particles) {
				if (ps == null)
					continue;
				ps.Stop(false);
				ps.Clear();
			}
		}

		return base.PushInPool();
	}
}
