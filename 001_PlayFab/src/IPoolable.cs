/// <summary>
/// An object the EffectManager's pool hands out and takes back. Both calls return the object itself,
/// so overrides can clean up and then chain to the base.
/// </summary>
public interface IPoolable
{
	// Taken out of the pool: active again, its clock back at zero.
	IPoolable PullFromPool();

	// Given back: hidden and kept for the next pull (destroyed when the pool is off).
	IPoolable PushInPool();
}
