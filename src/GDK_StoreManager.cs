/*
 * Runs a persistent store. At load it hides the store panel and wires every virtual and real-money
 * item button, filling the button's Name, Price and Icon children and adding a click listener. A
 * virtual item must pass a coin check; it then shows a confirmation dialog, and the dialog's
 * result triggers the deduction, save, alert and coin label refresh. The fields tempID,
 * tempIdentifier and tempCurrency carry the chosen item between these steps. A real-money item
 * records its index and hands the purchase to GDK_InAppController, and CurrencyItemPurchased later
 * credits the reward using that recorded index. An editor button rebuilds the real-money list from
 * the billing products in NPSettings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using VoxelBusters.NativePlugins;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class GDK_StoreManager : MonoBehaviour
{
	#region Singleton

	//Static reference of GDK_StoreManager for Singleton behaviour
	public static GDK_StoreManager Instance { get; private set; }

	#endregion

	#region Editor Variables

	[VerticalGroup("UI", PaddingTop = 5)]
	[SerializeField] [FoldoutGroup("UI/UI References")] GameObject StorePanel;
	[FoldoutGroup("UI/UI References")] [SerializeField] Text Coins;
	/// <summary>
	/// Shared by the purchase steps. It is set when an item is chosen and reset to 0 after a
	/// credited real-money purchase or a cancelled prompt.
	/// </summary>
	int tempID;
	string tempIdentifier;
	CurrencyTypes tempCurrency;

	[FoldoutGroup("StoreManager-Virtual/Virtual Items (In-Game currency)")] [VerticalGroup("StoreManager-Virtual", PaddingTop = 5)]
	[SerializeField] List<VirtualItem> VirtualItems = new List<VirtualItem>();

	[FoldoutGroup("StoreManager-Currency/Currency Items (Real World currency - Consumeable Items)")]
	[BoxGroup("StoreManager-Currency/Currency Items (Real World currency - Consumeable Items)/Get Identifiers", false, false, 0)]
	[Button("Get Currency Items from NPSettings", ButtonSizes.Medium), GUIColor(0.133f, 0.655f, 0.941f, 1)]
	void GetIdentifiers()
	{
		BillingProduct[] billingProducts = NPSettings.Billing.Products;
		// Rebuilding creates fresh entries that hold only name, index, description and identifier.
		// Price, CurrencyType, AmountToGive, Icon and ItemButton set in the inspector are lost and
		// must be filled in again.
		if (CurrencyItems.Count > 0)
		{
			CurrencyItems.Clear();
			CurrencyItems.TrimExcess();
		}

		for (int i = 0; i < billingProducts.Length; i++)
		{
			if (billingProducts[i].IsConsumable)
			{
				// Index is the product's position in the full billing array, not in this list.
				// With products [non-consumable, consumable], the single entry gets Index 1.
				CurrencyItems.Add(new CurrencyItem(billingProducts[i].Name, i, billingProducts[i].Description, billingProducts[i].ProductIdentifier));
			}

		}
	}

	[Serializable]
	public class CurrencyItem
	{
		public string Name;
		public int Index;
		[MultiLineProperty]
		public string DisplayMessage;
		public string Identifier;
		public string Price;
		public CurrencyTypes CurrencyType;
		public int AmountToGive;
		public Sprite Icon;
		public UnityEngine.UI.Button ItemButton;

		public CurrencyItem(string name, int index, string description, string identifier)
		{
			Name = name;
			Index = index;
			DisplayMessage = description;
			Identifier = identifier;
		}
	}

	[VerticalGroup("StoreManager-Currency", PaddingTop = 5)]
	[FoldoutGroup("StoreManager-Currency/Currency Items (Real World currency - Consumeable Items)")]
	[SerializeField]
	List<CurrencyItem> CurrencyItems = new List<CurrencyItem>();

	[Serializable]
	public class VirtualItem
	{
		public string Name;
		[MultiLineProperty(3)]
		public string Description;
		public string Identifier;
		public CurrencyTypes Currency;
		public int Price;
		public Sprite Icon;
		public UnityEngine.UI.Button ItemButton;
	}


	#endregion

	#region Unity Methods

	void Awake()
	{
		//All scene will refer to this manager without making or finding multiple instances 
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		InitializeStore();
	}

	#endregion

	#region Public Methods

	private void InitializeStore()
	{
		///Sets the Store UI Off first Art
		StorePanel.SetActive(false);

		//Start initializing the list of the purchasable products
		for (int i = 0; i < VirtualItems.Count; i++)
		{
			//Setting UI elements of Store buttons
			VirtualItems[i].ItemButton.transform.Find("Name").GetComponent<Text>().text = VirtualItems[i].Name;
			VirtualItems[i].ItemButton.transform.Find("Price").GetComponent<Text>().text = VirtualItems[i].Price.ToString();
			VirtualItems[i].ItemButton.transform.Find("Icon").GetComponent<Image>().sprite = VirtualItems[i].Icon;

			// The for-loop variable is shared by every iteration, so the lambda captures this
			// per-iteration copy. Capturing i directly would give every button the final value,
			// VirtualItems.Count.
			int item_id = i;
			//Adding click event on each button
			VirtualItems[i].ItemButton.onClick.AddListener(() => { QueuePurchaseVirtualItem(item_id); });
		}

		for (int i = 0; i < CurrencyItems.Count; i++)
		{
			CurrencyItems[i].ItemButton.transform.Find("Name").GetComponent<Text>().text = CurrencyItems[i].Name;
			CurrencyItems[i].ItemButton.transform.Find("Price").GetComponent<Text>().text = CurrencyItems[i].Price;
			CurrencyItems[i].ItemButton.transform.Find("Icon").GetComponent<Image>().sprite = CurrencyItems[i].Icon;

			// Real-money buttons pass the stored billing Index rather than the item's position in
			// this list.
			int item_id = CurrencyItems[i].Index;
			//Adding click event on each button
			CurrencyItems[i].ItemButton.onClick.AddListener(() => { PurchaseCurrencyItem(item_id); });
		}
	}

	public void QueuePurchaseVirtualItem(int id)
	{
		if (CurrencyCheck(VirtualItems[id].Price, VirtualItems[id].Currency))
		{
			// tempID is stored only when the check passes. The prompt then records identifier and
			// currency, and ConfirmItemPurchase relies on all three.
			tempID = id;
			ShowItemPurchasePrompt(VirtualItems[id].Name, VirtualItems[id].Price.ToString(), VirtualItems[id].Identifier, VirtualItems[id].Currency);
		}
		else
		{
			//Show Another Prompt to inform the player , the player doesn't have enough currency
			NPBinding.UI.ShowAlertDialogWithSingleButton("Purchase Failed", " You don't have enough " + VirtualItems[id].Currency.ToString() + ".", "Ok", null);
		}
	}

	private void PurchaseVirtualItem()
	{
		// Cancelling clears tempIdentifier, which skips the whole purchase. Only coin prices are
		// deducted; other currencies leave the balance unchanged.
		if (tempIdentifier != null)
		{
			switch (tempCurrency)
			{
				case CurrencyTypes.Coins:
					SaveData.Instance.Coins = SaveData.Instance.Coins - VirtualItems[tempID].Price;
					break;
			}

			switch (tempIdentifier)
			{
				// The only identifier handled here just writes a log line; other identifiers get
				// no extra effect.
				case "onehundred_bullets":
					Debug.Log("One Hundred Bullets");
					break;
			}

			if (GameManager.Instance.IsSFXControllerAvailable())
			{
				GDK_SFXController.Instance.PlaySingleSFX(SoundType.VirtualItemPurchased);
			}

			GDK_SaveLoad.SaveProgress();
			NPBinding.UI.ShowAlertDialogWithSingleButton("Item Purchased", VirtualItems[tempID].Name + " Added to Your Inventory !", "Ok", null);
			UpdateCoins();
		}
	}

	public void CurrencyItemPurchased(string item_identifier)
	{
		// The item is read at tempID - 1, so a purchase started with Index 3 credits
		// CurrencyItems[2].
		switch (CurrencyItems[tempID - 1].CurrencyType)
		{
			case CurrencyTypes.Coins:
				SaveData.Instance.Coins = SaveData.Instance.Coins + CurrencyItems[tempID - 1].AmountToGive;
				break;
		}

		GDK_SaveLoad.SaveProgress();
		NPBinding.UI.ShowAlertDialogWithSingleButton("Item Purchased", CurrencyItems[tempID - 1].DisplayMessage, "Ok", null);

		if (GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.PlaySingleSFX(SoundType.CurrencyItemPurchase);
		}

		UpdateCoins();
		tempID = 0;
	}

	private void PurchaseCurrencyItem(int ID)
	{
		tempID = ID;
		GDK_InAppController.Instance.BuyInAppProduct(ID);
	}

	private void ShowItemPurchasePrompt(string itemName, string itemPrice, string identifier, CurrencyTypes currency)
	{
		tempIdentifier = identifier;
		tempCurrency = currency;

		string title = "Confirm your purchase";
		string message = "Do you want to buy " + itemName + " for " + itemPrice + " " + currency + "?";

		// ConfirmItemPurchase receives the pressed button's label, so its string comparisons must
		// match these labels exactly.
		string[] buttons = { "Purchase", "Cancel" };

		NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, message, buttons, ConfirmItemPurchase);
	}

	private void ConfirmItemPurchase(string _buttonPressed)
	{
		// Any label other than the two known ones leaves the stored state untouched.
		if (_buttonPressed == "Purchase")
		{
			PurchaseVirtualItem();
		}
		else if (_buttonPressed == "Cancel")
		{
			tempID = 0;
			tempIdentifier = null;
		}
	}

	private void UpdateCoins()
	{
		Coins.text = SaveData.Instance.Coins.ToString();
	}

	private bool CurrencyCheck(int amount, CurrencyTypes currency)
	{
		switch (currency)
		{
			case CurrencyTypes.Coins:
				if (SaveData.Instance.Coins >= amount)
				{
					return true;
				}
				else
				{
					return false;
				}
		}
		// Currencies without a case, which means every non-coin price, fail the check.
		return false;
	}

	public void OpenStore(bool StopTime = false)
	{
		UpdateCoins();
		StorePanel.SetActive(true);
		ButtonPressed();
		// Time is frozen only when the caller asks for it.
		if (StopTime)
		{
			Time.timeScale = 0f;
		}
	}

	public void CloseStore()
	{
		UpdateCoins();
		StorePanel.SetActive(false);
		// Sets timeScale to 1 regardless of how the store was opened or what scale was in effect
		// before.
		Time.timeScale = 1f;
		ButtonPressed();
	}

	/// <summary>
	/// Put Button And Sound in one method for ease when passing directly from events
	/// </summary>
	private void ButtonPressed()
	{
		// The sound plays only when GameManager reports the SFX controller available; otherwise
		// the controller is not called.
		if (GameManager.Instance.IsSFXControllerAvailable())
		{
			GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
		}
	}
	#endregion
}
