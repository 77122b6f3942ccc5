// Stand-in for the engine's in-app purchase service (UnityEngine.Purchasing): a store that lists the products and never gets paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;

		public Product(string id, ProductType type, string price = "$0.99", bool available = true)
		{
			definition = new ProductDefinition { id = id, storeSpecificId = id, type = type };
			metadata = new ProductMetadata { localizedPriceString = price };
			availableToPurchase = available;
		}
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();

		public Product WithID(string id) => all.Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;

		public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<(string id, ProductType type)> products = new List<(string, ProductType)>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add((id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Answers at once with a store holding the added products, priced from env STORE_PRICE (default "$0.99").
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			string price = Environment.GetEnvironmentVariable("STORE_PRICE");
			var store = new Store { listener = listener };
			foreach (var (id, type) in builder.products)
				store.products.all.Add(new Product(id, type, string.IsNullOrEmpty(price) ? "$0.99" : price));
			// OnInitialized runs before Initialize returns. Unity IAP reports initialization
			// later, asynchronously, after reaching the store.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection();

			public void InitiatePurchase(Product product)
			{
				Debug.Log("Store: purchase requested for " + product.definition.id + "; no payment here, declined");
				// Every purchase ends in OnPurchaseFailed with PaymentDeclined, so ProcessPurchase
				// is never called by this store.
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("Store: nothing to restore");
				callback(true);
			}
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	class ReceiptValidator { }
}
