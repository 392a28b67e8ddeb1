/*
 * Opens the url field with Application.OpenURL when this UI object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OpenUrl : MonoBehaviour , IPointerClickHandler {

	public string url;

	public void OnPointerClick(PointerEventData eventData)
	{
		Application.OpenURL (url);
	}
}
