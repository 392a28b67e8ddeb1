using UnityEngine;

/// <summary>
/// The deck screen (Deck_Scene): the player's army and the cards of the deck, each deck card
/// holding its slot (deckPosition).
/// </summary>
public class DeckViewController : MonoBehaviour
{
	/// <summary>
	/// Takes the card out of the deck: the owned card leaves its slot, which stays empty, and is
	/// saved. The caller's copy follows.
	/// </summary>
	public void RemoveCardFromDeck(PedinaInfo pedina)
	{
		PedinaInfo owned = DeckManager.Instance.GetArmyByCharacterId(pedina.characterId);

		pedina.inDeck = false;
		pedina.deckPosition = -1;

		if (owned == null || !owned.inDeck)
			return;

		owned.inDeck = false;
		owned.deckPosition = -1;
		SaveManager.Instance.SaveArmyCard(owned);

		DeckManager.NotificationUpdate();
	}
}
