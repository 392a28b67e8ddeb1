/*
 * Lifts a set of rocks from randomised spots below ground during fade-in and sinks them back
 * during fade-out. Each frame eases them toward the target. Stomp renderers fade their grey tint
 * alpha at half the eval value. Initialize picks the start spots before calling base.Initialize,
 * and both fades read rocksPositions, which is filled there.
 */
using UnityEngine;

public class EffectBaseGolemRock : AutoUpdateEffect {
	
	public GameObject[] rocks;
	private Vector3[] rocksPositions;
	public Renderer[] stomps;
	
	protected override void Initialize () {
		//cache starting positions
		rocksPositions = new Vector3[rocks.Length];
		for(int i = 0; i < rocks.Length; ++i) {
			// These are integer Range calls with an exclusive max, so x is -1 or 0 and z is -2 to
			// 1. y is always -2.
			rocksPositions[i] = new Vector3(Random.Range(-1,1), -2f, Random.Range(-2,2));
			rocks[i].transform.localPosition = rocksPositions[i];
		}
		
		base.Initialize ();
	}
	
	protected override void Update_FADEIN () {
		base.Update_FADEIN ();
		for(int i = 0; i < rocks.Length; ++i) {
			GameObject rock = rocks[i];
			// The target is 2 units above the start, so y eases from -2 toward 0, closing
			// 10*deltaTime of the gap each frame.
			rock.transform.localPosition = Vector3.Lerp(rock.transform.localPosition, rocksPositions[i] +  Vector3.up * 2f, 10f*Time.deltaTime);
		}
		
		foreach(Renderer st in stomps) {
			// An eval value of 1 gives grey (0.5, 0.5, 0.5) at alpha 0.5.
			st.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,fadeInEvalValue*0.5f));
		}
	}
	
	protected override void Update_FADEOUT () {
		base.Update_FADEOUT ();
		
		for(int i = 0; i < rocks.Length; ++i) {
			GameObject rock = rocks[i];
			// Eases each rock back toward its stored start spot 2 units lower.
			rock.transform.localPosition = Vector3.Lerp(rock.transform.localPosition, rocksPositions[i], 10f*Time.deltaTime);
		}
		
		foreach(Renderer st in stomps) {
			st.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,fadeOutEvalValue*0.5f));
		}
	}
}
