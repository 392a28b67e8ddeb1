/*
 * Keeps a UI object floating above a piece. Each Update recomputes an offset for the piece's
 * breed, shifts it by the piece's board coordinate and side, and places this object at the target
 * plus that offset. DestroyYourself fades every child Image and the text over 0.6 s, then destroys
 * the object after 2 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PedinaFollower : MonoBehaviour {

	public Transform target;
	/// <summary>
	/// Used only while no PedinaCommon is set; otherwise UpdateOffset overwrites it every frame.
	/// </summary>
	public Vector3 offsets = new Vector3(0,2.5f,-1);

	Transform myTransform;

	PedinaCommon p;

	void Start(){
		myTransform = transform;
	}

	public void SetTarget(Transform t){
		this.target = t;
		p = t.GetComponent<PedinaCommon>();
	}

	void UpdateOffset(){
		if(p==null){
			return;
		}

		switch (p.info.breed) {
		case Breed.GOBLIN:
			offsets = new Vector3(0.26f,2.27f,-1);
			break;
		case Breed.ONRYO:
			offsets = new Vector3(0.25f,2.27f,-1);
			break;
		case Breed.GOLEM:
			offsets = new Vector3(0.27f,2.81f,-1);
			break;
		case Breed.FAMILIAR:
			offsets = new Vector3(0.24f,2.32f,-1);
			break;
		case Breed.ONI:
			offsets = new Vector3(0.21f,2.5f,-1);
			break;
		case Breed.DAIPAN:
			offsets = new Vector3(0.34f,3.49f,-1);
			break;
		case Breed.RAVEN:
			offsets = new Vector3(0.43f,2.94f,-1);
			break;
		case Breed.SEEPIT:
			offsets = new Vector3(0.3f,2.38f,-1);
			break;
		case Breed.DARKELF:
			offsets = new Vector3(0.33f,2.65f,-1);
			break;
		case Breed.MOLOK:
			offsets = new Vector3(0.35f,2.15f,-1);
			break;
		case Breed.WHISPER:
			offsets = new Vector3(0.3f,2.5f,-1);
			break;
		case Breed.WALL:
			offsets = new Vector3(0,2.5f,-1);
			break;
		case Breed.DRAGOON:
			offsets = new Vector3(0.25f,2.84f,-1);
			break;
		case Breed.KARROSH:
			offsets = new Vector3(0,2.5f,-1);
			break;
		case Breed.DENYA:
			offsets = new Vector3(0,2.5f,-1);
			break;
		case Breed.DOMINATORE:
			offsets = new Vector3(0.22f,2.62f,-1);
			break;
		case Breed.BULLET:
			offsets = new Vector3(0.2f,2.7f,-1);
			break;
		case Breed.SEISHIN:
			offsets = new Vector3(0.18f,2.95f,-1);
			break;
		case Breed.SIGFRID:
			offsets = new Vector3(0,2.5f,-1);
			break;
		case Breed.DENEB:
			offsets = new Vector3(0.4f,2.83f,-1);
			break;
		case Breed.CODY:
			offsets = new Vector3(0,2.5f,-1);
			break;
		case Breed.BARON:
			offsets = new Vector3(0,2.5f,-1);
			break;
		case Breed.AYA:
			offsets = new Vector3(0.33f,2.73f,-1);
			break;
		default:
			offsets = new Vector3(0,2.5f,-1);
			break;
		}

		Coordinate cd = p.GetCurrentWP ().coordinate;
		// Example: a left-side GOBLIN at x 3, y 2 gets y 2.27+0.24=2.51 and x 0.26-0.12=0.14. On
		// the RIGHT side it gets x -0.26+|2-7|*0.06=0.04.
		offsets.y+=cd.x*0.08f;
		// The right side mirrors x and measures the column from 7 instead of from 0.
		if(p.side == Side.RIGHT){		
			offsets.x*=-1;
			offsets.x+= Mathf.Abs(cd.y-7)*0.06f;
		}else{
			offsets.x+= cd.y*-0.06f;
		}
	}

	void Update () {
		if(target != null){
			UpdateOffset ();
			myTransform.position = target.position + offsets;
		}
	}

	public void DestroyYourself(){
		StartCoroutine (DestroyYourself_CR ());
	}

	IEnumerator DestroyYourself_CR(){
		Image[] images = GetComponentsInChildren<Image>();
		foreach(Image im in images){
			im.DOFade (0,0.6f);
		}
		GetComponentInChildren<TextMeshProUGUI>().DOFade (0,0.6f);
		yield return new WaitForSeconds (2);
		Destroy (gameObject);
	}
}
