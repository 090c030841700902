/*
 * Sells one non-consumable product that removes ads. Start registers it and initializes purchasing
 * with this object as listener; OnInitialized keeps the controller, and until then
 * BuyNonConsumable does nothing. A processed purchase of that product calls GameManager's
 * Result_AdRemove, and every purchase is reported Complete.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIAPManager : MonoBehaviour, IStoreListener{

	public static UnityIAPManager IAPManager;

	const string AD_REMOVE = "ad_remove";

	IStoreController storeController;

	void Awake ()
	{
		IAPManager = this;
	}

	void Start ()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (AD_REMOVE, ProductType.NonConsumable);
		UnityPurchasing.Initialize (this, builder);
	}

	public void BuyNonConsumable ()
	{
		if (storeController != null) {
			storeController.InitiatePurchase (AD_REMOVE);
		}
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
	}

	/// <summary>
	/// A failed initialization leaves storeController null, so buying stays a no-op.
	/// </summary>
	public void OnInitializeFailed (InitializationFailureReason error)
	{
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
	{
		if (args.purchasedProduct.definition.id == AD_REMOVE) {
			GameManager.gManager.Result_AdRemove ();
		}
		return PurchaseProcessingResult.Complete;
	}

	// A failed purchase changes nothing.
	public void OnPurchaseFailed (Product product, PurchaseFailureReason reason)
	{
	}
}
