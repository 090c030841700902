// Stand-in for Unity IAP. The store answers unpaid: a purchase fails. Only a test's own call to
// FakeStore.PayNextPurchase makes the next purchase pay, and then ProcessPurchase runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IPurchasingModule { }
	public interface IExtensionProvider { }

	public interface IStoreController
	{
		void InitiatePurchase (string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
	}

	public class ProductDefinition
	{
		public string id;
	}

	public class Product
	{
		public ProductDefinition definition;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance () => new StandardPurchasingModule ();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product> ();
		public static ConfigurationBuilder Instance (IPurchasingModule module) => new ConfigurationBuilder ();

		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			products.Add (new Product { definition = new ProductDefinition { id = id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) =>
			listener.OnInitialized (new FakeStore (listener, builder.products), null);
	}

	public class FakeStore : IStoreController
	{
		static bool payNext;
		readonly IStoreListener listener;
		readonly List<Product> products;

		internal FakeStore (IStoreListener listener, List<Product> products)
		{
			this.listener = listener;
			this.products = products;
		}

		// For a test's own call only.
		public static void PayNextPurchase () => payNext = true;

		public void InitiatePurchase (string productId)
		{
			Product product = products.Find (p => p.definition.id == productId);
			if (payNext) {
				payNext = false;
				// The result is ignored; Unity IAP keeps a Pending purchase and delivers it again
				// later.
				listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
			} else {
				Console.WriteLine ("store: " + productId + " not paid");
				listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
