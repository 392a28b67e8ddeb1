// Stand-in for Unity IAP (namespace UnityEngine.Purchasing): the app store's billing as InAppManager uses it. The store
// sells the products that Resources/Purchasing/Catalog.json lists, with their prices; the others are not sold. It answers
// on a later frame. Nobody pays here: every purchase fails with PaymentDeclined, unless a test's own call (MarkPaid) has
// paid the next purchase of that product; then the listener's ProcessPurchase gets it with a Google Play receipt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IPurchasingModule { }
	public interface IExtensionProvider { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ids = new List<string>();
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
	}

	public class ProductDefinition { public string id; }
	public class ProductMetadata { public decimal localizedPrice; public string isoCurrencyCode; }
	public class Product { public ProductDefinition definition; public ProductMetadata metadata; public string receipt; }
	public class ProductCollection { public Product[] all; }
	public class PurchaseEventArgs { public Product purchasedProduct; }

	public static class UnityPurchasing
	{
		class Sold { public string id; public decimal price; public string currency; }

		class Store : IStoreController, IExtensionProvider
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(string productId)
			{
				Product product = products.all.FirstOrDefault(p => p.definition.id == productId)
					?? new Product { definition = new ProductDefinition { id = productId } };
				Later(() =>
				{
					string json;
					if (product.metadata == null) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					else if (!paid.TryGetValue(productId, out json)) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					else
					{
						paid.Remove(productId);
						string payload = JsonConvert.SerializeObject(new { json, signature = "stand-in" });
						product.receipt = JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = json, Payload = payload });
						listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
					}
				});
			}
		}

		// Per product, the purchase data of its next purchase, paid by a test
		static readonly Dictionary<string, string> paid = new Dictionary<string, string>();
		static int orders;

		static UnityPurchasing()
		{
			EngineLoop.onReset += () => { paid.Clear(); };
		}

		// A test's own call: the next purchase of this product is paid. Returns the purchase data (the receipt's json)
		// that the server will be shown.
		public static string MarkPaid(string productId)
		{
			orders++;
			return paid[productId] = "{\"orderId\":\"GPA.stand-in." + orders + "\",\"productId\":\"" + productId + "\"}";
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			string file = Path.Combine(Resources.folder, "Purchasing", "Catalog.json");
			Product[] sold = JsonConvert.DeserializeObject<List<Sold>>(File.ReadAllText(file)).Where(s => builder.ids.Contains(s.id))
				.Select(s => new Product { definition = new ProductDefinition { id = s.id }, metadata = new ProductMetadata { localizedPrice = s.price, isoCurrencyCode = s.currency } })
				.ToArray();
			Store store = new Store { listener = listener, products = new ProductCollection { all = sold } };
			Later(() =>
			{
				if (store.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				else listener.OnInitialized(store, store);
			});
		}

		static void Later(Action action) { EngineLoop.Later(action); }
	}
}
