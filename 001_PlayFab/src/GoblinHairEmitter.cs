using UnityEngine;

/// <summary>
/// A goblin's hair prop: it takes the colour of the unit's element and faces the unit's side.
/// </summary>
public class GoblinHairEmitter : MonoBehaviour
{
	internal Transform owner;

	public void Initialize(PedinaInfo pi, Transform parent, Side side)
	{
		owner = parent;
		Color c = GameUtility.color.GetElementColor(pi.element);
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			r.material.color = c;
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z) * (int)side);
	}
}
