/*
 * One row in a list of match ids; the remove button destroys the whole row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementQuestMatchBox : MonoBehaviour
{
    public Text idMatchText;
    [HideInInspector]
    public int idMatch;

    public void SetIdMatch(int matchId)
    {
        idMatch = matchId;
        idMatchText.text = idMatch.ToString();
    }

    public void ButtonRemovePressed()
    {
        Destroy(gameObject);
    }

}
