using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class boxFacebookUserToInvite : MonoBehaviour {

	//Components
	public Image avatar;
	public TextMeshProUGUI username;
	public GameObject check;
	public string idInvite;
	
	private static System.Action cachedAction;
	public System.Action ButtonClickCallback = () => {
		
	};

	/// <summary>
	/// Toggles the check icon each press, then runs the callback so listeners see the new selection
	/// state.
	/// </summary>
	public void ButtonClick () {

		//Icona check visibile o meno
		if (check.activeSelf) {
			check.SetActive (false);
		} else {
			check.SetActive (true);
		}

		ButtonClickCallback ();
	}

	//Con questa funzione setto tutti i dati del singolo pulsante
	public void SetBox (string name, string urlImage, string invite) {
		username.text = name;
		check.SetActive (true);
		idInvite = invite;
		avatar.sprite = DeckManager.Instance.GetRandomArmy().avatarsDeck [0];
		this.gameObject.SetActive (true);
		StartCoroutine (LoadImageFromUrl (urlImage));

	}

	//coroutine per caricare le immagini di facebook
	IEnumerator LoadImageFromUrl(string urlImage) {
		WWW www = new WWW(urlImage);
		yield return www;
		avatar.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
	}
}
