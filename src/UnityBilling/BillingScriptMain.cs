using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace UnityBilling
{

	/// <summary>
	/// Billing script main.
	/// </summary>
	public class BillingScriptMain : MonoBehaviour, IStoreListener {

		[SerializeField] private SPControll SPControllScript;

		private static IStoreController m_StoreController;  // Reference to the Purchasing system.
		private static IExtensionProvider m_StoreExtensionProvider; // Reference to store-specific Purchasing subsystems.

		[SerializeField] private Button BillingButton_MaxSP;
		[SerializeField] private Button BillingButton_Min30;
		[SerializeField] private Button BillingButton_Min15;
		[SerializeField] private Button BillingButton_Min1;
		[SerializeField] private Button RestoreButton;
		[SerializeField] private Button TokusyohoButton;
		private bool isrun_billing = false;

		[SerializeField] private Text ItemPriceText_SPmax;
		[SerializeField] private Text ItemPriceText_min30;
		[SerializeField] private Text ItemPriceText_min15;
		[SerializeField] private Text ItemPriceText_min1;
		[SerializeField] private Image ItemPriceImage_min30;
		[SerializeField] private Image ItemPriceImage_min15;
		[SerializeField] private Image ItemPriceImage_min1;
		[SerializeField] private GameObject Filter_SPmax;
		[SerializeField] private GameObject Filter_min30;
		[SerializeField] private GameObject Filter_min15;
		[SerializeField] private GameObject Filter_min1;


		[SerializeField] private GameObject GrayOut;
		private bool isrun_showIndicator = false;
		private bool isrun_restore = false;
		private bool found_restoreData = false;


		[SerializeField] private GameObject BillingErrorDialogObj;
		[SerializeField] private Text  BillingErrorText;
		// General product identifiers for the consumable and non-consumable products.
		private static string[] ItemIDs = {"niwasaki001", "niwasaki002", "niwasaki003", "niwasaki004"};

		/// <summary>
		/// Store setup is skipped when the static controller survives from an earlier instance of
		/// this screen, and on builds that are neither iOS nor Google.
		/// </summary>
		void Start(){
			setButtonPos ();

			// If we haven't set up the Unity Purchasing reference
			if(m_StoreController == null)
			{
				// Begin to configure our connection to Purchasing
				if(Data.apkType == Data.ApkType.ios || Data.apkType == Data.ApkType.gp ){
					InitializePurchasing();
				}
			}

			GrayOut.SetActive (false);
		}

		/// <summary>
		/// On iOS the restore button sits above the other button. On Google the restore button is
		/// hidden and the other button moves up into its slot. On other builds both are hidden.
		/// </summary>
		private void setButtonPos(){
			if (Data.apkType == Data.ApkType.ios) {
				RestoreButton.gameObject.SetActive (true);
				RestoreButton.transform.localPosition = Vector3.down * 462;
				TokusyohoButton.transform.localPosition = Vector3.down * 582;
			} else if (Data.apkType == Data.ApkType.gp) {
				RestoreButton.gameObject.SetActive (false);
				TokusyohoButton.transform.localPosition = Vector3.down * 462;
			} else {
				RestoreButton.gameObject.SetActive (false);
				TokusyohoButton.gameObject.SetActive (false);
			}
		}


		/// <summary>
		/// Button and price state are recomputed every frame from the game data, so they follow
		/// changes made by ProcessPurchase without explicit refresh calls.
		/// </summary>
		void Update(){
			if (BillingButton_MaxSP != null) {
				// The refill can be bought only while SP is below SP_MAX, and its filter greys it
				// out otherwise.
				if (GameControll.gamedata.SP < GameControll.SP_MAX) {
					BillingButton_MaxSP.interactable = true;
					Filter_SPmax.SetActive (false);
				} else {
					BillingButton_MaxSP.interactable = false;
					Filter_SPmax.SetActive (true);

				}
			}

			// Tiers are ordered min60 < min30 < min15 < min1. Each upgrade is disabled once the
			// current type is that tier or faster.
			if (BillingButton_Min30 != null) {
				if (GameControll.gamedata.SPType == Data.SPType.min30 || GameControll.gamedata.SPType == Data.SPType.min15 || GameControll.gamedata.SPType == Data.SPType.min1) {
					BillingButton_Min30.interactable = false;
				} else {
					BillingButton_Min30.interactable = true;
				}
			}
			if (BillingButton_Min15 != null) {
				if (GameControll.gamedata.SPType == Data.SPType.min15 || GameControll.gamedata.SPType == Data.SPType.min1) {
					BillingButton_Min15.interactable = false;
				} else {
					BillingButton_Min15.interactable = true;
				}
			}
			if (BillingButton_Min1 != null) {
				if (GameControll.gamedata.SPType == Data.SPType.min1) {
					BillingButton_Min1.interactable = false;
				} else {
					BillingButton_Min1.interactable = true;
				}
			}

			// The active tier gets a blue image with white text and the in-use label. Slower tiers
			// get filters, and faster tiers stay priced and selectable.
			switch( GameControll.gamedata.SPType ){
			case Data.SPType.min60:
				ItemPriceText_SPmax.text = "￥" + Data.DefaultPrice_SPmax;
				ItemPriceText_min30.text = "￥" + Data.DefaultPrice_min30;
				ItemPriceText_min15.text = "￥" + Data.DefaultPrice_min15;
				ItemPriceText_min1.text = "￥" + Data.DefaultPrice_min1;
				ItemPriceText_min30.color = new Color (0f,0f,0f,1f);
				ItemPriceText_min15.color = new Color (0f,0f,0f,1f);
				ItemPriceText_min1.color = new Color (0f,0f,0f,1f);
				ItemPriceImage_min30.color = new Color (1f, 1f, 1f, 1f);
				ItemPriceImage_min15.color = new Color (1f, 1f, 1f, 1f);
				ItemPriceImage_min1.color = new Color (1f, 1f, 1f, 1f);
				Filter_min30.SetActive (false);
				Filter_min15.SetActive (false);
				Filter_min1.SetActive (false);
				break;
			case Data.SPType.min30:
				ItemPriceText_SPmax.text = "￥" + Data.DefaultPrice_SPmax;
				ItemPriceText_min30.text = "適応中";
				ItemPriceText_min15.text = "￥" + Data.DefaultPrice_min15;
				ItemPriceText_min1.text = "￥" + Data.DefaultPrice_min1;
				ItemPriceImage_min30.color = new Color (0f, 0f, 1f, 1f);
				ItemPriceImage_min15.color = new Color (1f, 1f, 1f, 1f);
				ItemPriceImage_min1.color = new Color (1f, 1f, 1f, 1f);
				ItemPriceText_min30.color = new Color (1f,1f,1f,1f);
				ItemPriceText_min15.color = new Color (0f,0f,0f,1f);
				ItemPriceText_min1.color = new Color (0f,0f,0f,1f);
				Filter_min30.SetActive (false);
				Filter_min15.SetActive (false);
				Filter_min1.SetActive (false);
				break;
			case Data.SPType.min15:
				ItemPriceText_SPmax.text = "￥" + Data.DefaultPrice_SPmax;
				ItemPriceText_min30.text = "￥" + Data.DefaultPrice_min30;
				ItemPriceText_min15.text = "適応中";
				ItemPriceText_min1.text = "￥" + Data.DefaultPrice_min1;
				ItemPriceImage_min30.color = new Color (1f, 1f, 1f, 1f);
				ItemPriceImage_min15.color = new Color (0f, 0f, 1f, 1f);
				ItemPriceImage_min1.color = new Color (1f, 1f, 1f, 1f);
				ItemPriceText_min30.color = new Color (0f,0f,0f,1f);
				ItemPriceText_min15.color = new Color (1f,1f,1f,1f);
				ItemPriceText_min1.color = new Color (0f,0f,0f,1f);
				Filter_min30.SetActive (true);
				Filter_min15.SetActive (false);
				Filter_min1.SetActive (false);
				break;
			case Data.SPType.min1:
				ItemPriceText_SPmax.text = "￥" + Data.DefaultPrice_SPmax;
				ItemPriceText_min30.text = "￥" + Data.DefaultPrice_min30;
				ItemPriceText_min15.text = "￥" + Data.DefaultPrice_min15;
				ItemPriceText_min1.text = "適応中";
				ItemPriceImage_min30.color = new Color (1f, 1f, 1f, 1f);
				ItemPriceImage_min15.color = new Color (1f, 1f, 1f, 1f);
				ItemPriceImage_min1.color = new Color (0f, 0f, 1f, 1f);
				ItemPriceText_min30.color = new Color (0f,0f,0f,1f);
				ItemPriceText_min15.color = new Color (0f,0f,0f,1f);
				ItemPriceText_min1.color = new Color (1f,1f,1f,1f);
				Filter_min30.SetActive (true);
				Filter_min15.SetActive (true);
				Filter_min1.SetActive (false);
				break;
			}
		}

		public void InitializePurchasing() 
		{
			// If we have already connected to Purchasing ...
			if (IsInitialized())
			{
				// ... we are done here.
				return;
			}

			// Create a builder, first passing in a suite of Unity provided stores.
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			// Add a product to sell / restore by way of its identifier, associating the general identifier
			// with its store-specific identifiers.
			builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
			// Products are registered from ItemIDs, so an identifier added there also needs a case
			// here, or it is never added to the builder.
			foreach (string id in ItemIDs) {
				switch (id) {
				//★ onetimeの場合
				case "niwasaki001":
				case "niwasaki100":
					// The refill is consumable and can be bought repeatedly. The three upgrades
					// are non-consumable, so the store keeps them and Apple can restore them.
					builder.AddProduct(id, ProductType.Consumable);	
					break;

				case "niwasaki002":
				case "niwasaki003":
				case "niwasaki004":
					builder.AddProduct(id, ProductType.NonConsumable);	
					break;
				}
			}
			// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
			// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);
		}


		private bool IsInitialized()
		{
			// Only say we are initialized if both the Purchasing references are set.
			if (Data.apkType == Data.ApkType.ios) {
				// On iOS the extension provider is also required, because RestorePurchases reads
				// the Apple extension from it. On other platforms OnInitialized never stores it,
				// so requiring it there would never report initialised.
				return m_StoreController != null && m_StoreExtensionProvider != null ;
			} else {
				return m_StoreController != null;
			}

		}

		public void BuyConsumable(int ItemNum) {
			// A tap is ignored while a purchase is in flight. ItemNum must be 0 to 3, an index
			// into ItemIDs.
			if(!isrun_billing){
				BuyProductID(ItemIDs[ItemNum]);
			}
		}

		/// <summary>
		/// This shows the indicator until a purchase result clears isrun_billing, or until wt
		/// seconds of frame time pass. For example, 10f ends after about 600 frames at 60 fps. The
		/// timeout hides the indicator but does not clear isrun_billing.
		/// </summary>
		IEnumerator showIndicator(float wt){
			// Only one indicator coroutine runs at a time. A second start while one is active does
			// nothing, so GrayOut is never hidden by an overlapping run.
			if(!isrun_showIndicator){
				isrun_showIndicator =true;
				Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedLarge);
				Handheld.StartActivityIndicator();
				GrayOut.SetActive(true);
				while(wt>0 && isrun_billing){
					wt -= Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
				Handheld.StopActivityIndicator();
				GrayOut.SetActive(false);
				isrun_showIndicator = false;
			}
		}
		/// <summary>
		/// This is the same as showIndicator but tied to isrun_restore. Both share
		/// isrun_showIndicator, so purchase and restore indicators cannot overlap.
		/// </summary>
		IEnumerator showIndicator_restore(float wt){
			if(!isrun_showIndicator){
				isrun_showIndicator =true;
				Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedLarge);
				Handheld.StartActivityIndicator();
				GrayOut.SetActive(true);
				while(wt>0 && isrun_restore){
					wt -= Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
				Handheld.StopActivityIndicator();
				GrayOut.SetActive(false);
				isrun_showIndicator = false;
			}
		}


		#region 課金

		void BuyProductID(string productId) {
			// If Purchasing has been initialized ...
			if (IsInitialized()) {
				// ... look up the Product reference with the general product identifier and the Purchasing 
				// system's products collection.
				Product product = m_StoreController.products.WithID (productId);
				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase) {
					// This must be set before InitiatePurchase, because the result callbacks check
					// it to decide whether to show a dialog and to end the indicator.
					isrun_billing = true;
					StartCoroutine (showIndicator (10f));
					if (Data.isDebug) {
						Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
					}
					// Begin to purchase the product asynchronously.
					m_StoreController.InitiatePurchase (product);
				} else {
					OpenBillingErrorDialog_text("購入に失敗しました。");

					if (Data.isDebug) {
						Debug.Log (
							"BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					}
				}
			}
			// Otherwise ...
			else {
				// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
				// retrying initiailization.
				OpenBillingErrorDialog_text("購入に失敗しました。");

				if (Data.isDebug) {
					Debug.Log ("BuyProductID FAIL. Not initialized.");
				}
			}
		}

		// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
		// Apple currently requires explicit purchase restoration for IAP.
		public void RestorePurchases() {
			//iOSではストアと接続できていなかったら仕切り直して復元を試みる。
			//Android/Windowsでは未実装
			// If Purchasing has not yet been set up ...
			if (!IsInitialized()) {
				// This starts initialisation so a later tap can succeed. The current attempt still
				// fails immediately, because initialisation completes asynchronously.
				InitializePurchasing();
				OpenBillingErrorDialog_text("アイテムの復元に失敗しました。");
				if (Data.isDebug) {
					Debug.Log("RestorePurchases FAIL. Not initialized.");
				}
				return;
			}

			// If we are running on an Apple device ... 
			if (Application.platform == RuntimePlatform.IPhonePlayer || 
				Application.platform == RuntimePlatform.OSXPlayer) {
				// A second tap is ignored while a restore is in flight. Starting another would
				// reset found_restoreData mid-restore.
				if(!isrun_restore){
					isrun_restore = true;
					found_restoreData = false;
					StartCoroutine (showIndicator_restore (10f));
					// ... begin restoring purchases
					if (Data.isDebug) {
						Debug.Log("RestorePurchases started ...");
					}
					if (Data.apkType == Data.ApkType.ios) {
						// Fetch the Apple store-specific subsystem.
						var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
						// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
						// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
						apple.RestoreTransactions((result) => {
							// The first phase of restoration. If no more responses are received on ProcessPurchase then 
							// no purchases are available to be restored.
							if (Data.isDebug) {
								Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
							}
							if(result){
								if(found_restoreData){
									OpenBillingErrorDialog_text("アイテムを復元しました。");
								}else{
									OpenBillingErrorDialog_text("復元データがありません。");
								}
							}else{
								OpenBillingErrorDialog_text("アイテムの復元に失敗しました。");
							}
							// This is cleared in both outcomes. It also ends the
							// showIndicator_restore loop, and otherwise the next restore attempt
							// would be ignored.
							isrun_restore = false;
						} );
					}
				}
			} else {
				if (Data.isDebug) {
					Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
				}
			}
		}


		//  
		// --- IStoreListener
		//

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
			// Purchasing has succeeded initializing. Collect our Purchasing references.
			if (Data.isDebug) {
				Debug.Log ("OnInitialized: PASS");
			}

			// Overall Purchasing system, configured with products for this application.
			m_StoreController = controller;
			// Store specific subsystem, for accessing device-specific store features.
			if (Data.apkType == Data.ApkType.ios) {
				// The provider is kept only on iOS, which matches the platform split in
				// IsInitialized.
				m_StoreExtensionProvider = extensions;
			}
		}

		/// <summary>
		/// Failure is only logged. IsInitialized stays false, so buys and restores report failure,
		/// and a restore tap retries initialisation.
		/// </summary>
		public void OnInitializeFailed(InitializationFailureReason error) {
			// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
			if (Data.isDebug) {
				Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
			}
		}

		/// <summary>
		/// Always returns Complete, so the store treats every delivered transaction as finished
		/// whether or not the receipt validated or the product was recognised. The store will not
		/// redeliver it at the next launch.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
			bool validPurchase = true;

			// The validator checks the receipt against the bundle identifier with the tangle data.
			// An IAPSecurityException means the content is not granted, but the purchase is still
			// returned as Complete below.
			var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(), UnityEngine.Purchasing.Security.AppleTangle.Data(), Application.bundleIdentifier);
			try {
				// On Google Play, result has a single product ID.
				// On Apple stores, receipts contain multiple products.
				var result = validator.Validate(args.purchasedProduct.receipt);
				// For informational purposes, we list the receipt(s)
				if (Data.isDebug) {
					Debug.Log ("Receipt is valid. Contents:");
				}
				foreach (IPurchaseReceipt productReceipt in result) {
					if (Data.isDebug) {
						Debug.Log (productReceipt.productID);
						Debug.Log (productReceipt.purchaseDate);
						Debug.Log (productReceipt.transactionID);
					}
				}
			} catch (IAPSecurityException) {
				if (Data.isDebug) {
					Debug.Log ("Invalid receipt, not unlocking content");
				}
				validPurchase = false;
			}

			if (validPurchase) {
				// Test equality of the specific product's underlying store identifier with a specific general identifier.
				if (string.Equals (args.purchasedProduct.definition.id, ItemIDs [0], System.StringComparison.Ordinal)) {
					if (Data.isDebug) {
						Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
					}

					// ItemIDs[0] is the consumable refill. It is granted on every delivery,
					// because consumables are not replayed by a restore.
					SPControllScript.SP_Plus (3.0f);
				} else if (string.Equals (args.purchasedProduct.definition.id, ItemIDs [1], System.StringComparison.Ordinal)) {
					if (Data.isDebug) {
						Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
					}

					// During a restore, found_restoreData is set only when the restored upgrade is
					// better than the current one. Re-delivering an upgrade already held or
					// exceeded therefore does not count as restored data.
					if (isrun_restore) {
						if (GameControll.gamedata.SPType == Data.SPType.min60) {
							found_restoreData = true;
						}
					}
					// The upgrade is applied in every case, including during a restore. A restore
					// replays receipts, so an older lower-tier receipt can reach here after a
					// higher tier is already set.
					GameControll.set_SPType (Data.SPType.min30, default(System.DateTime));
				} else if (string.Equals (args.purchasedProduct.definition.id, ItemIDs [2], System.StringComparison.Ordinal)) {
					if (Data.isDebug) {
						Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
					}

					if (isrun_restore) {
						if (GameControll.gamedata.SPType == Data.SPType.min60 || GameControll.gamedata.SPType == Data.SPType.min30) {
							found_restoreData = true;
						}
					}
					GameControll.set_SPType (Data.SPType.min15, default(System.DateTime));
				} else if (string.Equals (args.purchasedProduct.definition.id, ItemIDs [3], System.StringComparison.Ordinal)) {
					if (Data.isDebug) {
						Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
					}

					if (isrun_restore) {
						if (GameControll.gamedata.SPType == Data.SPType.min60 || GameControll.gamedata.SPType == Data.SPType.min30 || GameControll.gamedata.SPType == Data.SPType.min15) {
							found_restoreData = true;
						}
					}
					GameControll.set_SPType (Data.SPType.min1, default(System.DateTime));
				}			
				else {
					// The dialog is shown only for a purchase started from this screen.
					// Unrecognised products that arrive unprompted, such as at launch or during a
					// restore, are only logged.
					if (isrun_billing) {
						OpenBillingErrorDialog_text("購入に失敗しました。");
					}
					if (Data.isDebug) {
						Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
					}
				}
			}

			// This is cleared after any delivered purchase, valid or not. It also ends the
			// showIndicator loop early instead of waiting out its timeout.
			if (isrun_billing) {
				isrun_billing = false;
			}
			// Return a flag indicating whether this product has completely been received, or if the application needs 
			// to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, and when 
			// that save is delayed. 
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason) {
			// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
			// this reason with the user to guide their troubleshooting actions.
			if (Data.isDebug) {
				Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
					product.definition.storeSpecificId, failureReason));
			}
			// The dialog is shown only for a purchase started here, and clearing the flag
			// re-enables buying.
			if (isrun_billing) {
				OpenBillingErrorDialog_text("購入に失敗しました。");
				isrun_billing = false;
			}
		}
		#endregion

		private void OpenBillingErrorDialog(){
			BillingErrorDialogObj.SetActive (true);
		}

		public void OpenBillingErrorDialog_text(string text){
			BillingErrorText.text = text;
			BillingErrorDialogObj.SetActive (true);
		}
		public void CloseBillingErrorDialog(){
			BillingErrorDialogObj.SetActive (false);
		}
		// 以下は、Androidのバックキーでゲームが終了するのを防ぐように、新たに設けた
		public bool CloseBillingErrorDialog_bool(){
			if ( BillingErrorDialogObj.activeSelf ) {
				BillingErrorDialogObj.SetActive (false);
				return true;
			} else {
				return false;
			}
		}

		void OnApplicationPause(bool pauseStatus){
		}
	}
}
