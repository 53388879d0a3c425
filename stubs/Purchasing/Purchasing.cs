// Stands in for Unity IAP (UnityEngine.Purchasing, the IStoreListener API): the store initialises on the
// next frame with the builder's products; nothing has a receipt and a purchase fails (the store answers
// unpaid), unless a test marked the product bought with StandardPurchasingModule.MarkBoughtForTest.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IPurchasingModule { }
	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		// The store's price list: plain US dollar prices by product id (the host or a test fills it).
		// A product without one has price 0 and no price text.
		public static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
		// Receipts of the products marked bought, by product id.
		internal static readonly Dictionary<string, string> receipts = new Dictionary<string, string>();

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}

		// Only tests call this: marks a product as bought on the store, with a Google Play style receipt
		// ({"Store","TransactionID","Payload":{"json","signature"}}). A consumable's mark is used up by its purchase.
		public static void MarkBoughtForTest(string productId)
		{
			string order = "GPA." + Guid.NewGuid().ToString("N");
			string json = JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "orderId", order }, { "productId", productId }, { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 }, { "purchaseToken", Guid.NewGuid().ToString("N") } });
			string payload = JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "json", json }, { "signature", Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json))) } });
			receipts[productId] = JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "Store", "GooglePlay" }, { "TransactionID", order }, { "Payload", payload } });
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> listProduct = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			listProduct.RemoveAll(p => p.definition.id == id);
			listProduct.Add(new Product(new ProductDefinition(id, type)));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get { return id; } }
		internal ProductType type { get; }

		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; }
		public string isoCurrencyCode { get { return "USD"; } }
		public string localizedPriceString { get; }

		internal ProductMetadata(string id)
		{
			decimal price;
			bool bPrice = StandardPurchasingModule.prices.TryGetValue(id, out price);
			localizedPrice = price;
			localizedPriceString = bPrice ? string.Format(CultureInfo.InvariantCulture, "${0:#,0.00}", price) : "";
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get { return new ProductMetadata(definition.id); } }
		public bool availableToPurchase { get { return true; } }
		public bool hasReceipt { get { return receipt != null; } }
		public string receipt
		{
			get
			{
				string s;
				return StandardPurchasingModule.receipts.TryGetValue(definition.id, out s) ? s : null;
			}
		}

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public class ProductCollection
	{
		readonly List<Product> listProduct;

		internal ProductCollection(List<Product> list)
		{
			listProduct = list;
		}

		public Product WithID(string id)
		{
			return listProduct.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		public PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreController controller = new StoreController(listener, new ProductCollection(new List<Product>(builder.listProduct)));
			SdkLater.Run(() => listener.OnInitialized(controller, controller));
		}
	}

	class StoreController : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; }

		public StoreController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		// Answers at once: a bought (marked) product is processed, any other is declined.
		public void InitiatePurchase(Product product)
		{
			if (!product.hasReceipt)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete && product.definition.type == ProductType.Consumable)
			{
				StandardPurchasingModule.receipts.Remove(product.definition.id);
			}
		}
	}
}
