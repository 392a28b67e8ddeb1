/*
 * Attaches a copy of a given object to three marker bones of this character and keeps it there
 * every frame. OnStart clones the object, finds "Hair_Position", "Hair_LookAt" and "Hair_UpVector"
 * under the model's root child, then sets started. Update stays idle until then, and afterwards
 * places the clone at the position bone plus offsets, facing the look-at bone. OnDestroy destroys
 * the clone.
 */
using UnityEngine;

public class JointAiming : MonoBehaviour
{

	public GameObject Acconcia;
	public bool bNeedMirrorCorrection;
    public Vector3 offsets;
	private Transform Position;

	private Transform LookAt;
	private Transform UpVector;
	private GameObject character;

	private bool started = false;
	private Transform parent;

	/// <summary>
	/// Depth-first search that tests the node itself before its children and returns the first
	/// match in child order, or null.
	/// </summary>
	public  Transform SearchHierarchyForBone(Transform current, string name)
	{
		if(current.name == name)
		{
			return current;
		}

		for (int i = 0; i < current.childCount; ++i)
		{
			Transform found = SearchHierarchyForBone(current.GetChild(i), name);

			if (found != null)
				return found;
		}

		return null;
	}

	/// <summary>
	/// Picks the first direct child with neither kind of mesh renderer; if there is none, logs an
	/// error and returns null.
	/// </summary>
	Transform FindMeRoot(Transform model)
	{
		foreach (Transform child in model)
			if(child.GetComponent<SkinnedMeshRenderer>() == null && child.GetComponent<MeshRenderer>() == null)
				return child;
		Debug.LogError("DIONO!");
		return null;
	}

	public void OnStart(GameObject acconciatura, bool needMirrorCorrection = false)
	{
		Acconcia = acconciatura;
		bNeedMirrorCorrection = needMirrorCorrection;
		parent = transform;
		character = gameObject;
		Acconcia = Instantiate(Acconcia);
		Acconcia.name = "FineTiMonto";
		this.Position = SearchHierarchyForBone(FindMeRoot(character.transform), "Hair_Position");
		if(this.bNeedMirrorCorrection)
		{
			Vector3 v3tmp = this.Position.localPosition;
			// This moves the character's shared bone itself, so each call shifts it another 0.05
			// on x.
			v3tmp.x += 0.05f;
			this.Position.localPosition = v3tmp;
		}
		
		this.LookAt = SearchHierarchyForBone(FindMeRoot(character.transform), "Hair_LookAt");
		this.UpVector = SearchHierarchyForBone(FindMeRoot(character.transform), "Hair_UpVector");

		// With neither GameManager nor ArenaGuiController present, the clone is doubled in size,
		// raised by 0.1, and its particles are doubled and drawn in the "Popup" layer.
		if (GameManager.Instance == null && FindObjectOfType<ArenaGuiController>() == null)
		{
			offsets.y += 0.1f;
			Acconcia.transform.localScale *= 2;
			foreach (ParticleSystem ps in Acconcia.GetComponentsInChildren<ParticleSystem>())
			{
				ps.startSize *= 2;
				ps.GetComponent<Renderer>().sortingOrder = 2000;
				ps.GetComponent<Renderer>().sortingLayerName = "Popup";
			}
		}
        started = true;

	}

	void Update()
	{
		if (!started)
            return;
		// Up is the normalized direction from the position bone to the up-vector bone.
		Vector3 upDir = UpVector.position - Position.position;
		upDir.Normalize();

		Acconcia.transform.LookAt(this.LookAt, upDir);
		Acconcia.transform.position = Position.position + offsets;
	}

	void OnDestroy()
	{
		Destroy(Acconcia);
	}
}
