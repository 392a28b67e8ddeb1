/*
 * Drives a special-ability button for unit pc: OnStart caches the Image, Button and label, names
 * the ability, and wires a click to pc.SpecialAction. Update then shows cooldown progress as the
 * image fill and enables the button only while the ability is available. OnStart must run before
 * Update sees a non-null pc, because Update uses the cached image and button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpecialActionTriggerGenerator : MonoBehaviour {


	public PedinaCommon pc;
	private Button button;
	private Text abilityName;
	private Image image;
	private bool firstUpdateDone = false;

	public void OnStart()
	{
		image = GetComponent<Image> ();
		if (button == null)
		{
			button = GetComponent<Button> ();
		}

		if (abilityName == null)
		{
			abilityName = GetComponentInChildren<Text> ();
		}
		// Strips the SpecialAbility_ prefix from the prefab name, so SpecialAbility_Drone shows as
		// Drone.
		abilityName.text = pc.info.specialActionPrefab.name.Replace ("SpecialAbility_", string.Empty);

		EventTrigger trigger = GetComponentInParent<EventTrigger> ();
		if (trigger != null)
		{
			Destroy (trigger);
		}

		trigger = gameObject.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry ();
		entry.eventID = EventTriggerType.PointerClick;

		entry.callback.AddListener(
			(eventData) => {
				pc.SpecialAction();
			});

		trigger.triggers.Add (entry);

	}
	
	// Update is called once per frame
	void Update () {
		if (!firstUpdateDone)
		{
			firstUpdateDone = true;
		}

		if (pc == null)
		{
			return;
		}

		image.fillAmount = pc.WhenIsSpecialActionAvailable ();

		if (pc.IsSpecialActionAvailable ())
		{
			button.interactable = true;
		} else 
		{
			button.interactable = false;
		}
	}
}
