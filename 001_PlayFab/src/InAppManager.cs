using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The in-app purchases of hard money (gem packs). The app store is not here: its billing answers
/// on the next frame and answers unpaid, so nothing is granted; only a purchase that a test has
/// marked paid (MarkPaid) is granted, through PlayFabManager's hard money. Every request is kept in
/// purchaseRequests.
/// </summary>
public class InAppManager : MonoBehaviour
{
	public static InAppManager Instance = null;

	[Serializable]
	public class Product
	{
		public string id;
		// Gems given by the pack
		public int value;
		public float price;
		public string currency;
	}

	public List<Product> products = new List<Product>();

	public readonly List<string> purchaseRequests = new List<string>();
	public readonly List<string> purchasesGranted = new List<string>();
	private readonly List<string> paid = new List<string>();

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	private Product GetProduct(string id)
	{
		return products.Find(x => x.id == id);
	}

	public string GetValue(string id)
	{
		Product product = GetProduct(id);
		return product != null ? product.value.ToString() : string.Empty;
	}

	public string GetPrice(string id)
	{
		Product product = GetProduct(id);
		return product != null ? product.price.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty;
	}

	public string GetCurrency(string id)
	{
		Product product = GetProduct(id);
		return product != null ? product.currency : string.Empty;
	}

	/// <summary>
	/// A test's own call: the billing will answer paid for the next purchase of this product.
	/// </summary>
	public void MarkPaid(string id)
	{
		paid.Add(id);
	}

	public void OnPurchaseClicked(string id)
	{
		purchaseRequests.Add(id);
		StartCoroutine(Purchase_CR(id));
	}

	IEnumerator Purchase_CR(string id)
	{
		// The billing answers on a later frame.
		yield return null;

		Product product = GetProduct(id);
		bool isPaid = product != null && paid.Remove(id);
		PlayFabManager pfm = PlayFabManager.Instance;

		if (!isPaid || pfm == null || pfm.offlineMode)
		{
			Debug.Log("InAppManager: purchase of " + id + " not paid");
			PurchaseEnded(id);
			yield break;
		}

		pfm.AddHardMoney(product.value, (PlayFab.ClientModels.ModifyUserVirtualCurrencyResult result) => {
			purchasesGranted.Add(id);
			if (SaveManager.Instance != null)
			{
				EconomyInfoWrapper info = SaveManager.Instance.LoadEconomyInfo();
				info.hm = result.Balance;
				SaveManager.Instance.SaveEconomyInfo(info);
			}
			EconomyManager.EconomyStatusUpdated();
			PurchaseEnded(id);
		}, (PlayFab.PlayFabError error) => {
			Debug.LogError("InAppManager: purchase of " + id + " not granted: " + error.ErrorMessage);
			PurchaseEnded(id);
		});
	}

	/// <summary>
	/// The buttons of the product can be pressed again.
	/// </summary>
	private void PurchaseEnded(string id)
	{
		foreach (InAppElement element in FindObjectsOfType<InAppElement>())
		{
			if (element.id == id)
			{
				element.RestoreInteractableStateAfterPurchase();
			}
		}
	}
}
