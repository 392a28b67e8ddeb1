using System.Linq.Expressions;
using UnityEngine;

public class MagicEffectReference : MonoBehaviour
{
    
	// Use this for initialization
	public void Start () 
	{
		// Relinks the effect's references at start.
		GetComponent<AttackEffect>().RelinkReferences();
	}
}
