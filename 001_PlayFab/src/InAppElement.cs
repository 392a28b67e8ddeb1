/*
 * Shows one in-app product's value, price and currency looked up by id and, on click, disables its
 * button and asks InAppManager to buy that id; RestoreInteractableStateAfterPurchase enables it
 * again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InAppElement : MonoBehaviour
{
    public string id;
    
    public TextMeshProUGUI price;
    public TextMeshProUGUI currency;
    public TextMeshProUGUI value;

    private void Start()
    {
        // Without a manager the texts stay unchanged and no click listener is added.
        if (InAppManager.Instance == null)
            return;

        value.text = InAppManager.Instance.GetValue(id);
        price.text = InAppManager.Instance.GetPrice(id);
        currency.text = InAppManager.Instance.GetCurrency(id);

        GetComponent<Button>().onClick.AddListener(() =>
        {
            GetComponent<Button>().interactable = false;
            InAppManager.Instance.OnPurchaseClicked(id);
        });   
    }

    public void RestoreInteractableStateAfterPurchase()
    {
        GetComponent<Button>().interactable = true;
    }
}
