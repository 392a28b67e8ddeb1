using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The deck screen (Deck_Scene): the player's army and the cards of the deck, each deck card
/// holding its slot (deckPosition). A box's tap opens the unit's popup.
/// </summary>
public class DeckViewController : MonoBehaviour
{
	public DeckBoxArmyPrefab boxPrefab;
	// The boxes of the deck's cards, by slot, and of the other owned cards
	public Transform deckGrid;
	public Transform armyGrid;
	public DeckArmateViewController popupArmate;

	// The boxes follow every change of the army (an evolution, a removal, a card seen).
	void OnEnable()
	{
		DeckManager.NotificationUpdate += ShowArmy;
		ShowArmy();
	}

	void OnDisable()
	{
		DeckManager.NotificationUpdate -= ShowArmy;
	}

	public void ShowArmy()
	{
		foreach (Transform grid in new[] { deckGrid, armyGrid })
			foreach (Transform box in grid)
				Destroy(box.gameObject);

		foreach (PedinaInfo pedina in DeckManager.Instance.GetAllArmy().OrderBy(x => x.inDeck ? x.deckPosition : x.characterId))
		{
			DeckBoxArmyPrefab box = Instantiate(boxPrefab, pedina.inDeck ? deckGrid : armyGrid);
			box.name = pedina.nome + "_" + pedina.element;
			box.SetBox(pedina);
			box.gameObject.SetActive(true);
			box.GetComponent<Button>().onClick.AddListener(() => ShowArmate(pedina));
		}
	}

	/// <summary>
	/// Opens the unit's popup; a new card counts as seen from then on.
	/// </summary>
	public void ShowArmate(PedinaInfo pedina)
	{
		if (pedina.isNew)
		{
			pedina.isNew = false;
			SaveManager.Instance.SaveArmyCard(pedina);
			DeckManager.NotificationUpdate();
		}
		popupArmate.gameObject.SetActive(true);
		popupArmate.SetPopup(pedina);
	}

	/// <summary>
	/// Takes the card out of the deck: the owned card leaves its slot, which stays empty, and is
	/// saved. The caller's copy follows.
	/// </summary>
	public void RemoveCardFromDeck(PedinaInfo pedina)
	{
		PedinaInfo owned = DeckManager.Instance.GetArmyByCharacterId(pedina.characterId);
		// Read first: the caller's copy may be the owned card itself.
		bool inDeck = owned != null && owned.inDeck;

		pedina.inDeck = false;
		pedina.deckPosition = -1;

		if (!inDeck)
			return;

		owned.inDeck = false;
		owned.deckPosition = -1;
		SaveManager.Instance.SaveArmyCard(owned);

		DeckManager.NotificationUpdate();
	}
}
