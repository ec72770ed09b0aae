/*
 * Wraps Unibill in-app purchases on Android behind one static instance. CreatePurchaseManager or
 * Awake sets up that instance, and Initialize subscribes the Unibill callbacks and calls
 * reInitialize. reInitialize enables purchases once the biller is ready, either at once or after a
 * delayed Initialise, and is also registered to run on resume. PurchaseItem stores a single
 * handler and quantity, blocks overlapping buys through alreadyInTransaction, and the Unibill
 * callbacks route through ProcessTransaction, which calls and clears that handler. Restores are
 * tracked with isRestoring and restoreCount, and an alert reports the result when Unibill signals
 * the restore is finished.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

//call this class by: PurchaseManager.Class.Method or PurchaseManager.Method

/// <summary>
/// Gets the result of PurchaseItem.
/// </summary>
public delegate void PurchaseCompleteHandler(string productID, int quantity, object rawTransaction, bool success);

public class PurchaseManager : MonoBehaviour
{
	/// <summary>
	/// Assigned by CreatePurchaseManager; the static methods dereference it, so
	/// CreatePurchaseManager or Awake must run before any of them.
	/// </summary>
	public static PurchaseManager instance
	{ get; private set; }
	
	public static string userId
	{ get; private set; }
	
	private static GameObject purchaseManagerGlobal;
	
	/// <summary>
	///  ID of the last restored purchase
	/// </summary>
	/// 
	public static string RestoredPurchaseID;
	
	/// <summary>
	///  Is Restoring purchases 
	/// </summary>
	/// 
	public bool isRestoring
	{ get; private set; }
	
	/// <summary>
	/// Set when a purchase starts and cleared by ProcessTransaction or by an unknown item ID; while
	/// it is true, PurchaseItem fails at once.
	/// </summary>
	private bool alreadyInTransaction = false;
	public bool purchasesEnabled = false;
	private int restoreCount = 0;
	/// <summary>
	/// Handler passed to PurchaseItem for single items
	/// </summary>
	private PurchaseCompleteHandler currentHandler;
	
	// should we use unishare or hardcoded buy?
	public static bool isUsingUniBill = false;	
	
	/// <summary>
	/// Echoed back to the handler by both the success and the failure callbacks.
	/// </summary>
	private int currentQuantity;
	/// <summary>
	/// Decides whether the thank-you alert is shown after a successful purchase; each PurchaseItem
	/// call overwrites it.
	/// </summary>
	private static bool AutoDisplayPurchaseCompleteAlert = true;
	
	/// <summary>
	/// The on purchase success.
	/// </summary>
	public static Action<string> onPurchaseSuccess;

	/// <summary>
	/// Ensures the onBillerReady subscription and the Unibiller setup in reInitialize happen only
	/// on the first call.
	/// </summary>
	private static bool didInit = false;
	/// <summary>
	/// Set by the failure callback for ItemAlreadyOwned so purchaseError shows the restore hint,
	/// then reset there.
	/// </summary>
	private bool alreadyOwned = false;
	
	/// <summary>
	/// Reuses a PurchaseManager already on the given object or adds one, and runs Initialize only
	/// when no instance existed yet. DontDestroyOnLoad is applied on every call so the object
	/// survives scene loads.
	/// </summary>
	public static void CreatePurchaseManager(GameObject go = null)
	{
		if (instance == null)
		{
			Debug.Log("Creating purchase object!");
			if (go == null)
			{
				purchaseManagerGlobal = new GameObject("_purchaseManagerGlobal");
			} else
			{
				purchaseManagerGlobal = go;
			}
			instance = purchaseManagerGlobal.GetComponent<PurchaseManager>();
			if (instance == null)
			{
				instance = purchaseManagerGlobal.AddComponent<PurchaseManager>();
			}
			Initialize();
		}
		DontDestroyOnLoad(purchaseManagerGlobal);
	}

	public void Awake()
	{
		if (instance == null && gameObject.GetComponent<PurchaseManager>() == null)
		{
			Debug.Log("Auto Create Purchase Manager");
			CreatePurchaseManager(this.gameObject);
		}
		
		Debug.Log("Purchase Manager is awake!");
	}
	
	public void Start()
	{
		// Now activate the REMOVE ADS button
		GameGlobal.EnableRemoveAdButton();
	}
	
	/// <summary>
	/// Returns true if this device is capable of purchases.
	/// </summary>
	public static bool CanMakePurchases(bool showAlert)
	{
		return true;
	}

	public static void RemoveObserver()
	{
	}

	//call after PBinfo resumes after pause
	public static void reInitialize()
	{
		
		instance.purchasesEnabled=false;
		if(Application.platform == RuntimePlatform.Android )
		{
			
			if(!didInit)
			{
				didInit = true;
				// Enables purchases when the biller reports ready; the reported state is not
				// inspected.
				Unibiller.onBillerReady += (UnibillState state)=>{
					foreach(PurchasableItem i in Unibiller.AllPurchasableItems)
					{
					}
					instance.purchasesEnabled=true;
				};
				isUsingUniBill = true;
				if(Unibiller.Initialised)
				{
					instance.purchasesEnabled=true;
				}else
				{
					// Waits three seconds before calling Unibiller.Initialise when the biller is
					// not yet initialised.
					instance.StartCoroutine(instance.initUnibillerWithDelay(3));
				}
			}
		}
	}
	
	IEnumerator initUnibillerWithDelay(float delay)
	{
			if(delay > 0)
				yield return new WaitForSeconds(delay);
			Unibiller.Initialise();
	}
	

	/// <summary>
	/// Runs once per instance creation, so each Unibill event gets one subscription. On non-Android
	/// platforms purchasesEnabled stays false, which makes PurchaseItem report failure.
	/// </summary>
	private static void Initialize()
	{
		instance.purchasesEnabled = false;
		instance.alreadyInTransaction = false;
		Debug.Log("Initializing Purchase Manager");
		
		if(Application.platform == RuntimePlatform.Android )
		{

			Unibiller.onPurchaseFailed += instance.UBonPurchaseFailed;
			Unibiller.onPurchaseCompleteEvent +=instance.UBonPurchaseCompleteEvent;
			Unibiller.onPurchaseRefunded +=instance.UBonPurchaseRefunded;
			Unibiller.onTransactionsRestored += instance.UBonTransactionsRestored;
			
			reInitialize();
			PBInfo.onResumeAfterPause += reInitialize;
		}
		else
		{
			Debug.Log("Purchases not available!");
		}
	}	


	void UBonPurchaseCancelled(PurchasableItem pi)
	{
		string reason = "Purchase Cancelled";
		purchaseError(pi, reason);			
	}
	
	/// <summary>
	/// Every reason other than ItemAlreadyOwned is reported to the user as a cancellation.
	/// </summary>
	void UBonPurchaseFailed(Unibill.PurchaseFailedEvent pfe)
	{
		string reason = "Purchase Failed";		
		if(pfe.Reason==Unibill.PurchaseFailureReason.ItemAlreadyOwned)
		{
			reason = "Item already purchased";
			alreadyOwned = true;
		}else
		{
			reason="Purchase Cancelled";
		}
		purchaseError(pfe.PurchasedItem,reason);			
	}
	
	/// <summary>
	/// Reports the failure through ProcessTransaction with the product ID "FAILED", so the stored
	/// handler receives success false before the alert appears.
	/// </summary>
	void purchaseError(PurchasableItem pi,string reason)
	{

		ProcessTransaction("FAILED", currentQuantity, reason, false);
		AlertBoxDialog.ShowAlertBox(null,
		                            reason,
		                            ((alreadyOwned)?"It appears this item has already been purchased, try restoring your purchases.":"Unable to complete purchase at this time. Please try again later."),
		                            "OK",
		                            null,
		                            true,
		                            null
		                            );
		// Reset so that the next failure shows the generic message.
		alreadyOwned = false;
	}
	
	void UBonPurchaseCompleteEvent(Unibill.PurchaseEvent pe)
	{
		// During a restore, completion events are counted instead of being passed to a handler.
		// Items that GameGlobal does not accept as the remove-ads token go to the OnRestoreItem
		// callback.
		if(isRestoring)
		{
			restoreCount++;
			RestoredPurchaseID = pe.PurchasedItem.Id;
			if(!GameGlobal.RestoreRemoveAdToken(RestoredPurchaseID)) {
				if(GameGlobal.OnRestoreItem != null){
					GameGlobal.OnRestoreItem.Execute();
				}
			}
		}else
		{
			// A normal purchase passes the Unibill event itself to the handler as the raw
			// transaction.
			ProcessTransaction(pe.PurchasedItem.Id, currentQuantity, pe, true);
			if(Unibiller.Initialised && AutoDisplayPurchaseCompleteAlert)
			AlertBoxDialog.ShowAlertBox(null,
								        "Purchase Completed",
								        "Thank you for your purchase.",
								        "OK",
								        null,
										true,
								        null
								        );
			
		}
	}
	
	void UBonPurchaseRefunded(PurchasableItem pi)
	{
	}
	
	void UBonTransactionsRestored(bool success)
	{
		// The restore count shows only on success with at least one item; for example, two
		// restored items produce "2 items have been successfully restored."
		isRestoring=false;
		if(success && restoreCount>0)
		AlertBoxDialog.ShowAlertBox("Items Restored","" +restoreCount+" items have been successfully restored.","OK",string.Empty);
		else
		AlertBoxDialog.ShowAlertBox("Unable to Restore","No items where found that could be restored.","OK",string.Empty);
	}

	/// <summary>
	/// Restores previous purchases; the result is shown in an alert once the restore finishes.
	/// </summary>

	public static void RestorePurchases()
	{
		// Ignored off Android or while a restore is already running. The count is reset before
		// Unibill starts sending completion events.
		if(Application.platform == RuntimePlatform.Android  && instance.isRestoring == false)
		{
			instance.restoreCount = 0;
			instance.isRestoring=true;
			Unibiller.restoreTransactions();
		}
	}
	
	/// <summary>
	/// Changes how the next completion event is routed, either as a restored item or as a purchase
	/// for the handler.
	/// </summary>
	public static void setRestoreFlag(bool val){
		instance.isRestoring = val;
	}
	
	/// <summary>
	/// Validates the ad upgrade - returns true if the game has ads, otherwise false.
	/// </summary>
	public static bool validateAdUpgrade()
	{
		if(GameGlobal.hasAds)
		{
			return (true);
		}
		return(false);
	}

	/// <summary>
	/// Returns null unless the string contains "@", has at least five characters and has an
	/// underscore at index 2.
	/// </summary>
	private static CultureInfo cultureInfoFromIOSLocale(string iosLocale)
	{
		CultureInfo result = null;
		
		if (!iosLocale.Contains("@"))
			return result;
		
		if (iosLocale.Length < 5)
			return result;
		
		if (iosLocale[2] != '_')
			return result;
		
		// Takes characters 0–1 and 3–4, so "en_US@currency=USD" becomes "en-US".
		string newLocale = iosLocale.Substring(0, 2) + "-" + iosLocale.Substring(3, 2);	
		
		Debug.Log("new locale: " + newLocale);
		
		
		try {
			result = new CultureInfo(newLocale);
		} catch(Exception error) {
			Debug.Log("error => " + error.Message);
			result = null;
		}
		
		return result;
	}
	
	private static void ProcessTransaction(string productID, int quantity, object rawTransaction, bool success) {
		Debug.Log("\n**********\nprocessTransaction called : " + productID + "\n**********\n");
		// Cleared before the handler runs, so the handler can start another purchase right away.
		instance.alreadyInTransaction = false;
		
		// process handler - non-simple items
		if (instance.currentHandler != null) {
			if (!success) {
				if (Unibiller.Errors != null && Unibiller.Errors.Length > 0) {
					Debug.Log("purchased failed - " + Unibiller.Errors[Unibiller.Errors.Length - 1].ToString());
				} else {
					Debug.Log("purchased failed - unknown reason");
				}
			}
			instance.currentHandler(productID, quantity, rawTransaction, success);
			// The handler is one-shot and is dropped after this call.
			instance.currentHandler = null;
		} else {
			Debug.Log("Current Handler is not set!");
		}
		// Raised after every processed transaction, including failures, which pass "FAILED" as the
		// ID.
		if (onPurchaseSuccess != null)
			onPurchaseSuccess(productID);
	}
	
	/// <summary>
	/// Purchases an Item. quantity should be 1 if item is NOT consumable, OR simply if you don't want multiple items bought.
	/// </summary>

	public static void PurchaseItem(string purchaseID, int quantity, PurchaseCompleteHandler handler, bool autoShowSuccessAlert = true)
	{
		// Stored even when the purchase is rejected below.
		instance.currentQuantity = quantity;
		if(instance.purchasesEnabled && !instance.alreadyInTransaction)
		{
			instance.alreadyInTransaction = true;
			instance.currentHandler = handler;

			Debug.Log("Attempting to buy " + quantity + " of " + purchaseID);

			AutoDisplayPurchaseCompleteAlert = autoShowSuccessAlert;
			instance.currentQuantity = quantity;
			// Starting a purchase turns off restore routing, so the completion event reaches the
			// handler.
			instance.isRestoring = false;
				PurchasableItem pitem = Unibiller.GetPurchasableItemById(purchaseID);
				// An ID that Unibill does not know fails synchronously, without a call to
				// initiatePurchase, and frees the transaction slot.
				if (pitem  == null)
				{
					instance.alreadyInTransaction = false;
					handler(purchaseID, quantity, null, false);
					return;
				}
				Unibiller.initiatePurchase(purchaseID);

		}else
		{
			// When busy, the pending purchase's handler is kept in place; when purchases are
			// disabled, the stored handler is cleared.
			if (instance.alreadyInTransaction) {
				Debug.Log("Already waiting on transaction to complete!");
				handler(purchaseID, quantity, null, false);
			}else {
				instance.currentHandler=null;
				Debug.Log("Purchases disabled");
				handler(purchaseID, quantity, null, false);
			}
    	}
	}

	void OnDestroy()
	{
	}
}
