using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app purchases of hard money (gem packs): the server's catalog items sold for real money,
/// bought at the app store (Unity Purchasing) with the prices it gives. A purchase opens the
/// server's order, is paid at the store, its receipt goes to the server's validation and the order
/// is confirmed, which grants the gems.
/// </summary>
public class InAppManager : MonoBehaviour, IStoreListener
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

	private IStoreController controller;

	// The store's receipt, and Google Play's payload in it
	[Serializable]
	private class Receipt { public string Payload; }
	[Serializable]
	private class GooglePayload { public string json; public string signature; }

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

	// Once the server's catalog has come, the store is asked for its items sold for real money.
	IEnumerator Start()
	{
		yield return new WaitUntil(() => PlayFabManager.Instance != null && PlayFabManager.Instance.catalogItems != null && PlayFabManager.Instance.catalogItems.Count > 0);
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (CatalogItem item in PlayFabManager.Instance.catalogItems)
		{
			if (item.RealCurrencyPrices != null)
				builder.AddProduct(item.ItemId, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		foreach (UnityEngine.Purchasing.Product p in controller.products.all)
		{
			uint gems = 0;
			CatalogItem item = PlayFabManager.Instance.GetCatalogItemById(p.definition.id);
			if (item.Bundle != null && item.Bundle.BundledVirtualCurrencies != null)
				item.Bundle.BundledVirtualCurrencies.TryGetValue("hm", out gems);
			products.Add(new Product { id = p.definition.id, value = (int)gems, price = (float)p.metadata.localizedPrice, currency = p.metadata.isoCurrencyCode });
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogError("InAppManager: the store is not available: " + error);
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

	// The server's order first, then the store's payment.
	public void OnPurchaseClicked(string id)
	{
		PlayFabManager pfm = PlayFabManager.Instance;
		if (controller == null || pfm == null || pfm.offlineMode)
		{
			PurchaseFailed(id, PurchaseFailureReason.PurchasingUnavailable.ToString());
			return;
		}
		pfm.StartAndPayInAppPuchase(id, (StartPurchaseResult result) => controller.InitiatePurchase(id),
			(PlayFabError error) => PurchaseFailed(id, error.ErrorMessage));
	}

	public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason reason)
	{
		PurchaseFailed(product.definition.id, reason.ToString());
	}

	// A paid purchase: the receipt goes to the server's validation, then the order is confirmed and its gems arrive.
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		string id = e.purchasedProduct.definition.id;
		string currency = e.purchasedProduct.metadata.isoCurrencyCode;
		int price = (int)(e.purchasedProduct.metadata.localizedPrice * 100);
		string payload = JsonUtility.FromJson<Receipt>(e.purchasedProduct.receipt).Payload;
		PlayFabManager pfm = PlayFabManager.Instance;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			pfm.ValidateInAppPurchase(currency, price, payload);
		}
		else
		{
			GooglePayload google = JsonUtility.FromJson<GooglePayload>(payload);
			pfm.ValidateInAppPurchase(currency, price, google.json, google.signature);
		}
		pfm.ConfirmLastInAppPurchase((ConfirmPurchaseResult result) => {
			pfm.virtualCurrency["hm"] += GetProduct(id).value;
			EconomyInfoWrapper info = SaveManager.Instance.LoadEconomyInfo();
			info.hm = pfm.GetHardMoney();
			SaveManager.Instance.SaveEconomyInfo(info);
			EconomyManager.EconomyStatusUpdated();
			PurchaseEnded(id);
		}, (PlayFabError error) => PurchaseFailed(id, error.ErrorMessage));
		return PurchaseProcessingResult.Complete;
	}

	private void PurchaseFailed(string id, string message)
	{
		NotificationManager.Instance.ShowMessageWithAnimation(message);
		PurchaseEnded(id);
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
