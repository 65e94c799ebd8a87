/*
 * Handles in-app purchases through the GoogleIAB plugin. Start initializes billing and asks the
 * store for the remove-ads product and three gem packs, and the handlers hooked up in OnEnable
 * react to what the plugin reports. The UI calls the Buy and Restore methods, which check the
 * loader, the saved RemoveAds pref and the network before acting. A purchase shows loaderPanel and
 * leaves the outcome to purchaseSucceededEvent or purchaseFailedEvent, and both hide it again.
 * Only the inventory query sets removeAdsAlreadyPurchased, so restore and buy rely on that query
 * having returned.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class InitializePlugins : MonoBehaviour {

	public static InitializePlugins _instance;
	/// <summary>
	/// Static gem count. purchaseSucceededEvent adds each pack size to it and saves it encrypted
	/// under the TotalGems pref.
	/// </summary>
	public static int totalGems;
	public GameObject loaderPanel;
	public UIManager myUIManager;
	public GemsPanel gemsPanel;
	public static bool chartboostInvokeDone;
	/// <summary>
	/// Set true only in queryInventorySucceededEvent, when the owned purchases include the
	/// remove-ads product. It stays false until that query returns.
	/// </summary>
	public static bool removeAdsAlreadyPurchased;

	// Use this for initialization
	void Start () {

			
			_instance = this;
			string key = "your public key from the Android developer portal here";

			key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
			// Billing is initialized before the inventory query below is issued. The query result
			// comes back later through queryInventorySucceededEvent or queryInventoryFailedEvent.
			GoogleIAB.init( key );
			
			// The products the query asks about. The first is the remove-ads item; the other three
			// are gem packs, which are consumed after purchase.
			var skus = new string[]
			{
				"com.sticksmashhero.freearcadegames.noads", // remove ads
				"com.sticksmashhero.freearcadegames.1000gems",
				"com.sticksmashhero.freearcadegames.2500gems",
				"com.sticksmashhero.freearcadegames.5000gems"
			};
			GoogleIAB.queryInventory( skus );

	}

	/// <summary>
	/// Restores remove-ads from the cached inventory result and makes no new store call. If
	/// ownership was seen it saves RemoveAds=1; otherwise it reports there is nothing to restore.
	/// It does nothing while loading or away from the home screen.
	/// </summary>
	public void RestorePurchases(){

		if(!RotateLoader.loading && UIManager._instance.homeEnabled){
			// GetInt returns 0 for a key that was never saved, so a fresh install counts as ads
			// not yet removed.
			if(PlayerPrefs.GetInt("RemoveAds")==0){
				if(Application.internetReachability!=NetworkReachability.NotReachable){
					if(removeAdsAlreadyPurchased){

						PlayerPrefs.SetInt("RemoveAds",1);
						UIManager._instance.PopupPanel(false,"Removed Ads Successfully!","none");

					}
					else{
						UIManager._instance.PopupPanel(false,"Nothing to Restore!","none");


					}

				}
				else{
					UIManager._instance.PopupPanel(false,"No Internet Connection!","none");

				}
			}else{
				UIManager._instance.PopupPanel(false,"Already purchased Remove Ads","none");

			}
		}

	}



	public void BuyRemoveAds(){
		
		if(!RotateLoader.loading && UIManager._instance.homeEnabled){
			if(PlayerPrefs.GetInt("RemoveAds")==0){
				if(Application.internetReachability!=NetworkReachability.NotReachable){
					// If the inventory already showed the item as owned, it is granted locally
					// with no store purchase. Otherwise the loader stays up until a purchase event
					// hides it.
					if(removeAdsAlreadyPurchased){
						PlayerPrefs.SetInt("RemoveAds",1);
						UIManager._instance.PopupPanel(false,"Removed Ads Successfully!","none");
					}
					else{
						loaderPanel.SetActive(true);

						GoogleIAB.purchaseProduct("com.sticksmashhero.freearcadegames.noads","1");

					}

				}
				else{
					UIManager._instance.PopupPanel(false,"No Internet Connection!","none");

				}
			}else{
				UIManager._instance.PopupPanel(false,"Already purchased!","none");

			}
		}
		
	}

	/// <summary>
	/// Unlike BuyRemoveAds, this does not check homeEnabled or any saved pref. bundleIdOfGems goes
	/// to the store as the product ID unchecked.
	/// </summary>
	public void BuyGems(string bundleIdOfGems){
		
		if(!RotateLoader.loading){
			if(Application.internetReachability!=NetworkReachability.NotReachable){
				GoogleIAB.purchaseProduct(bundleIdOfGems,"1");
				loaderPanel.SetActive(true);


			}
			else{
				UIManager._instance.PopupPanel(false,"No Internet Connection!","none");

			}
		}
		
	}

	void SetupDelegates()
	{
		
		
	}

	/// <summary>
	/// Subscribes to the plugin's static events. OnDisable removes the same handlers, so a disabled
	/// instance gets no callbacks.
	/// </summary>
	void OnEnable()
	{
		// Listen to all events for illustration purposes
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
	}


	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}


	/// <summary>
	/// Walks the owned purchases. Remove-ads ownership is cached in removeAdsAlreadyPurchased,
	/// while the store's static test product and any gem packs still owned are consumed so they can
	/// be bought again.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );

		for (int i=0; i<purchases.Count;i++) {

			if (purchases [i].productId == "android.test.purchased") {

				GoogleIAB.consumeProduct ("android.test.purchased");
			} else if (purchases [i].productId == "com.sticksmashhero.freearcadegames.noads") {

				removeAdsAlreadyPurchased = true;

			} else if (purchases [i].productId == "com.sticksmashhero.freearcadegames.1000gems") {

				GoogleIAB.consumeProduct ("com.sticksmashhero.freearcadegames.1000gems");
			} else if (purchases [i].productId == "com.sticksmashhero.freearcadegames.2500gems") {

				GoogleIAB.consumeProduct ("com.sticksmashhero.freearcadegames.2500gems");
			} else if (purchases [i].productId == "com.sticksmashhero.freearcadegames.5000gems") {

				GoogleIAB.consumeProduct ("com.sticksmashhero.freearcadegames.5000gems");

			}
		}
	}


	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}


	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}


	/// <summary>
	/// Grants the product by its ID. For gems, the counting animation starts from the old total
	/// before totalGems is raised. For example, a total of 300 plus the 2500 pack animates from 300
	/// by 2500 and saves 2800; the pack is then consumed.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		Debug.Log (purchase.productId);
		if (purchase.productId == "android.test.purchased") {

			GoogleIAB.consumeProduct (purchase.productId);
		} else if (purchase.productId == "com.sticksmashhero.freearcadegames.noads") {
			PlayerPrefs.SetInt("RemoveAds",1);

			// The success popup is skipped while a game is running (WallScript.playGame).
			if(!WallScript.playGame){
				UIManager._instance.PopupPanel(false,"Removed Ads Successfully!","none");
				
			}
		} else if (purchase.productId == "com.sticksmashhero.freearcadegames.1000gems") {

			StartCoroutine(gemsPanel.IncrementGems(totalGems,1000));
			totalGems=totalGems+1000;
			// Saved as an encrypted string, not an int pref, so any reader of TotalGems must
			// decrypt it with the same handler.
			PlayerPrefs.SetString("TotalGems",EncryptionHandler64.Encrypt(totalGems.ToString()));
			UIManager._instance.PopupPanel(false,"Purchase Successful!","none");
			GoogleIAB.consumeProduct (purchase.productId);
		} else if (purchase.productId == "com.sticksmashhero.freearcadegames.2500gems") {
			
			StartCoroutine(gemsPanel.IncrementGems(totalGems,2500));
			totalGems=totalGems+2500;
			PlayerPrefs.SetString("TotalGems",EncryptionHandler64.Encrypt(totalGems.ToString()));
			UIManager._instance.PopupPanel(false,"Purchase Successful!","none");
			GoogleIAB.consumeProduct ("com.sticksmashhero.freearcadegames.2500gems");
		} else if (purchase.productId == "com.sticksmashhero.freearcadegames.5000gems") {
			
			StartCoroutine(gemsPanel.IncrementGems(totalGems,5000));
			totalGems=totalGems+5000;
			PlayerPrefs.SetString("TotalGems",EncryptionHandler64.Encrypt(totalGems.ToString()));
			UIManager._instance.PopupPanel(false,"Purchase Successful!","none");
			GoogleIAB.consumeProduct ("com.sticksmashhero.freearcadegames.5000gems");
		}


		PlayerPrefs.SetInt("RemoveAds",1);
		loaderPanel.SetActive(false);
	}


	/// <summary>
	/// Every failure, whatever the error text, hides the loader, shows the same popup and sets
	/// Time.timeScale back to 1.
	/// </summary>
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
		// Billing response 7 means the item is already owned. This case is only logged.
		if (error.Contains ("Unable to buy item (response: 7:Item Already Owned)")) {
			Debug.Log("already purchased");
		}
		loaderPanel.SetActive(false);
		UIManager._instance.PopupPanel(false,"Purchase Failed!","none");


		Debug.Log("purchaseCancelledEvent: " + error);
		
		Time.timeScale=1;

	}


	/// <summary>
	/// Consume results are only logged; gems were already added in purchaseSucceededEvent before
	/// the consume call.
	/// </summary>
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}


	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		
	}

}
