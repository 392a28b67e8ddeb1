using UnityEngine;

public class CalcolaPossibilita {
	public CalcolaPossibilita ()
	{
	}
	
	//-----------------------------------------
	
	public static bool calcola(int pos)
	{
		// Range with ints excludes the upper bound, so num is 1 to 100; with num < pos a pos of 50
		// succeeds for 1..49, which is 49 in 100.
		int num = UnityEngine.Random.Range(1,101);
		
		if(num < pos){
			return true;
		}
		else return false;
	}
}
