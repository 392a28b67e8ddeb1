/*
 * Fires the Animator's Attack trigger on demand; OnEnable does nothing.
 */
using UnityEngine;

public class TestCharAnimScript : MonoBehaviour 
{
	
	void OnEnable()
	{
	}
	
	public void playAnim()
	{
		GetComponent<Animator>().SetTrigger("Attack");
	}
}
