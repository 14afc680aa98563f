/*
 * Buys a billing-settings product by array index and restores purchases, both answered by
 * callback. On error it logs and shows a one-button alert; otherwise a consumable goes to the
 * store manager by product id, and a non-consumable, bought or among those restored, turns ads
 * off. One instance persists across scenes.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Singleton that buys and restores the billing products of NPSettings: coin packs go to the
/// store manager, the non-consumable remove-ads product turns ads off.
/// </summary>
public class GDK_InAppController : MonoBehaviour
{
	#region Singleton
	public static GDK_InAppController Instance { get; private set; }
	#endregion

	#region Unity Methods
	void Awake()
	{
		if (Instance != null)
		{
			// A later copy destroys its whole game object at once, so Instance stays the first
			// one.
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	#endregion

	#region Public Methods
	public void BuyInAppProduct(int index)
	{
		// An index outside the settings' product array throws before any purchase starts.
		NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[index], ProductPurchased);
	}

	public void RestorePurchases()
	{
		NPBinding.Billing.RestorePurchases(PurchasesRestored);
	}
	#endregion

	#region Callbacks
	private void ProductPurchased(BillingProduct product, string error)
	{
		if (error != null)
		{
			GDKSettings.ShowError("Purchase of " + product.ProductIdentifier + " failed | ERROR-> " + error);
			NPBinding.UI.ShowAlertDialogWithSingleButton("Purchase Failed", error, "Ok", null);
			return;
		}
		GDKSettings.ShowMessage("Purchased " + product.ProductIdentifier + ".");
		if (product.IsConsumable)
		{
			GDK_StoreManager.Instance.CurrencyItemPurchased(product.ProductIdentifier);
		}
		else
		{
			GDKSettings.SetAdvertisementsEnabled(false);
		}
	}

	private void PurchasesRestored(BillingProduct[] products, string error)
	{
		if (error != null)
		{
			GDKSettings.ShowError("Restore failed | ERROR-> " + error);
			NPBinding.UI.ShowAlertDialogWithSingleButton("Restore Failed", error, "Ok", null);
			return;
		}
		GDKSettings.ShowMessage("Purchases Restored.");
		if (System.Array.Exists(products, p => !p.IsConsumable))
		{
			GDKSettings.SetAdvertisementsEnabled(false);
		}
	}
	#endregion
}
