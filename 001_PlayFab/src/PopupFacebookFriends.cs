using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Home's popup of the Facebook friends to invite (PopupController.popupFacebookFriends): a row each
/// (boxFacebookUserToInvite, checked at first) when it opens; the invite goes to the checked ones.
/// </summary>
public class PopupFacebookFriends : MonoBehaviour
{
	public GameObject boxPrefab;
	public Transform content;

	void OnEnable()
	{
		foreach (Transform row in content)
			Destroy(row.gameObject);

		FacebookManager.Instance.GetFriendsToInvite((string name, string urlImage, string invite) => {
			Instantiate(boxPrefab, content).GetComponent<boxFacebookUserToInvite>().SetBox(name, urlImage, invite);
		});
	}

	public void InviteButtonPressed()
	{
		List<string> invites = new List<string>();
		foreach (boxFacebookUserToInvite box in content.GetComponentsInChildren<boxFacebookUserToInvite>())
		{
			if (box.check.activeSelf)
				invites.Add(box.idInvite);
		}

		FacebookManager.Instance.Invite(invites);
		CloseButtonPressed();
	}

	public void CloseButtonPressed()
	{
		gameObject.SetActive(false);
	}
}
