using UnityEngine;

public class CalcolaPossibilita {
	public CalcolaPossibilita ()
	{
	}
	
	//-----------------------------------------
	
	public static bool calcola(int pos)
	{
		// Range with ints excludes the upper bound, so roll is 1 to 100; with roll < pos a pos of 50
		// succeeds for 1..49, which is 49 in 100.
		int roll = UnityEngine.Random.Range(1,101);
		
		if(roll < pos){
			return true;
		}
		else return false;
	}
}
