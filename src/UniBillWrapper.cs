/*
 * Connects the Unibill billing library to the game. Start subscribes to the biller's ready,
 * purchase-complete, failed and cancelled events and then initialises it; OnDestroy removes the
 * same handlers. Readiness sets the static storeLoaded flag and notifies GameManager. A completed
 * purchase is routed by product id, and only the remove-ads id calls GameManager.ProductPurchased.
 * Other code reaches the instance through current, which finds it in the scene on first use and
 * caches it.
 */
using UnityEngine;

public class UniBillWrapper : MonoBehaviour {

	public static UniBillWrapper _ubw = null;
	public static UniBillWrapper current {
		get {
			// The result is cached only once found; while no wrapper exists, every access searches
			// the scene again and returns null.
			if (_ubw == null){
				_ubw = UnityEngine.Object.FindObjectOfType(typeof(UniBillWrapper)) as UniBillWrapper;
			}			
			return _ubw;
		}
	}
	
	public string currentPurchaseShortCode;
	public static bool storeLoaded;
	
	void Awake() {
	}
	
	void Start() {
		// setup callbacks
		Unibiller.onBillerReady += onInitialised;
		Unibiller.onPurchaseCompleteEvent += purchaseCompleted;
		Unibiller.onPurchaseFailed += purchaseFailed;
		Unibiller.onPurchaseCancelled += purchaseCancelled;
		
		Unibiller.Initialise(null);
	}
 	
	void OnDestroy() 
	{
		Unibiller.onBillerReady -= onInitialised;
		Unibiller.onPurchaseCompleteEvent -= purchaseCompleted;
		Unibiller.onPurchaseFailed -= purchaseFailed;
		Unibiller.onPurchaseCancelled -= purchaseCancelled;
	}

	void Update () {
	}
	
	// The billing service is ready to take requests.
	void onInitialised(UnibillState result) {

		SWDebug.Log("UNIBILL INIT: " + result);
		storeLoaded = true;
		GameManager.StoreLoaded();
	}

	// A purchase has been completed.
	void purchaseCompleted(PurchaseEvent purchaseEvent) {
		var item = purchaseEvent.PurchasedItem;
		
		// The purchase is granted before the receipt is inspected, and a missing receipt only logs
		// an error.
		proceedPurchase(item.Id);
		
		SWDebug.Log("UNIBILL PURCHASE COMPLETED: " + item.name + " ID:" + item.Id);
	    if (item.receipt != null) {
	    } else {
	    	Debug.Log("ERROR: NO RECEIPT!");
		}
	}
	
	void proceedPurchase(string purchaseId)
	{
		if (purchaseId == "gof.removeads") {
			SWDebug.Log ("Remove Ads");
			GameManager.ProductPurchased();
		} 
		
	}

	// A purchase has failed.
	void purchaseFailed(PurchasableItem purchasableItem){
		
		SWDebug.Log("UNIBILL PURCHASE FAILED: " + purchasableItem.name);
	}
	
	// A purchase was cancelled by the user.
	void purchaseCancelled(PurchasableItem purchasableItem)
	{
		SWDebug.Log("UNIBILL PURCHASE CANCELLED: " + purchasableItem.name);
	}

	// Find a consumable product object by purchasable Item ID
	public PurchasableItem GetConsumablePurchasableItem(string productId)
	{
		// Linear scan over the consumables using exact, case-sensitive id comparison; returns null
		// when nothing matches.
		foreach(var i in Unibiller.AllConsumablePurchasableItems)
			if(i.Id.Equals(productId))
				return i;
		
		return null;
	}

	public void InitPurchase(string productId){
		Unibiller.initiatePurchase(productId, string.Empty);
	}
	
	public void RestorePurchases(){
		Unibiller.restoreTransactions();
	}
}
