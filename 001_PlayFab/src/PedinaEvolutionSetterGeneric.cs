/*
 * Adds evolution props and tattoo colours to a piece. Evolve stores the piece data and runs the
 * level methods by evo: 0 runs level 0, 1 runs level 1, and 2 runs levels 1 then 2. Each level
 * picks the props whose name holds its digit, finds a spawn point under the parent with search,
 * attaches a fresh instance there at zero local offset, and sets up any GoblinHairEmitter.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class PedinaEvolutionSetterGeneric : MonoBehaviour {

	public List<GameObject> props;
	public bool tattooLevel1;
	public bool tattooLevel2;
	public bool tattooWhite;

	/// <summary>
	/// Evolve sets these, and the level methods and Tattoo read them, so Evolve must run first.
	/// </summary>
	PedinaInfo pi;
	Transform parent;
	Side side;

	public virtual void EvolveLevel1()
	{
		// For GOLEM and KARROSH at evo 1, the level 0 props are added before the level 1 ones.
		if(this.pi.breed == Breed.GOLEM || this.pi.breed == Breed.KARROSH){
			if(this.pi.evo == 1){
				EvolveLevel0 ();
			}
		}

		if(tattooLevel1){
			Tattoo ();
		}

		List<GameObject> l1 = new List<GameObject>();
		foreach(GameObject i in props){
			if(i.name.Contains("1")){
				l1.Add (i);			
			}
		}

		foreach(GameObject p in l1){
			Transform spnPos = search (transform.parent, p.name);
			if (spnPos == null) {
				continue;
			}
			// A "Replace" prop deactivates, but does not destroy, whatever already sits under its
			// spawn point.
			if(p.name.Contains("Replace")){
				foreach (Transform child in spnPos) {
					child.gameObject.SetActive (false);
				}
			}
			GameObject st = Instantiate (p);
			st.transform.SetParent (spnPos);
			st.transform.localPosition = Vector3.zero;
			st.transform.localEulerAngles = Vector3.zero;
			if(st.GetComponent<GoblinHairEmitter>()){
				st.GetComponent<GoblinHairEmitter>().Initialize (pi, parent, side);
			}
		}
	}

	public virtual void Evolve(PedinaInfo pi, Transform parent, Side side)
	{
		this.pi = pi;
		this.parent = parent;
		this.side = side;

		if(pi.evo == 0){
			EvolveLevel0 ();
		}
		if(pi.evo == 1){
			EvolveLevel1 ();
		}
		if(pi.evo == 2){
			EvolveLevel1 ();
			EvolveLevel2 ();
		}
	}

	public virtual void EvolveLevel0()
	{
		List<GameObject> l0 = new List<GameObject>();
		foreach(GameObject i in props){
			if(i.name.Contains("0")){
				l0.Add (i);			
			}
		}

		foreach(GameObject p in l0){
			// For example, "Horn0" looks for "Horn1", or "Horn2" for GOLEM and KARROSH.
			Transform spnPos = search (transform.parent, p.name.Replace("0", "1"));
			if(pi.breed == Breed.GOLEM || pi.breed == Breed.KARROSH){
				spnPos = search (transform.parent, p.name.Replace("0", "2"));
			}
			if (spnPos == null) {
				Debug.Log ("NULL");
				continue;
			}
			GameObject st = Instantiate (p);
			st.transform.SetParent (spnPos);
			st.transform.localPosition = Vector3.zero;
			st.transform.localEulerAngles = Vector3.zero;
			if(st.GetComponent<GoblinHairEmitter>()){
				st.GetComponent<GoblinHairEmitter>().Initialize (pi, parent, side);
			}
		}
	}

	public virtual void EvolveLevel2()
	{
		if(tattooLevel2){
			Tattoo ();
		}

		List<GameObject> l2 = new List<GameObject>();
		foreach(GameObject i in props){
			if(i.name.Contains("2")){
				l2.Add (i);			
			}
		}

		foreach(GameObject p in l2){
			Transform spnPos = search (transform.parent, p.name);
			if (spnPos == null) {
				continue;
			}
			if(p.name.Contains("Replace")){
				foreach (Transform child in spnPos) {
					child.gameObject.SetActive (false);
				}
			}
			GameObject st = Instantiate (p);
			st.transform.SetParent (spnPos);
			st.transform.localPosition = Vector3.zero;
			st.transform.localEulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Depth-first search, testing the root first, that returns the first transform whose name
	/// appears inside the sought name, so "Hat1" matches a node named "Hat". It returns null when
	/// nothing matches.
	/// </summary>
	public Transform search ( Transform target, string name )
	{
		if(name.Contains(target.name))
		{
			return target;
		}

		for ( int i = 0; i < target.childCount; ++i )
		{
			Transform result = search ( target.GetChild(i), name );
			if ( result != null )
			{
				return result;
			}
		}

		return null;
	}

	void Tattoo(){
		Color c = Color.white;
		if(!tattooWhite){
			ElementGradient eg = GameUtility.color.GetElementGradient (pi.element);
			c = eg.mid;		
		}

		List<SkinnedMeshRenderer> meshes;
		// Every SkinnedMeshRenderer under the parent gets the colour, not only this object's
		// children.
		meshes = transform.parent.GetComponentsInChildren<SkinnedMeshRenderer>().ToList();
		foreach(SkinnedMeshRenderer smr in meshes){
			smr.material.SetColor ("_CravattinoCol",c);
		}
	}
	
}
