/*
 * Subscribes to Soomla store events and then initializes the store with SheepAssets, so the
 * handlers are in place before the store can raise them. Once the store reports that it is
 * initialized, the three static fields hold the purchasable items for the coin product ids. Each
 * OnItemPurchased for one of those ids adds 100, 500 or 1000 to CoinSystem.coins and rewrites the
 * CoinText label.
 */
using UnityEngine;
using Soomla.Store;
using Soomla;
using UnityEngine.UI;

    public class SheepBilling : MonoBehaviour {

		/// <summary>
		/// These stay null until the store's initialized event fills them.
		/// </summary>
		public static PurchasableVirtualItem purchasableVirtualItem_100_COINS = null;
		public static PurchasableVirtualItem purchasableVirtualItem_500_COINS = null;
		public static PurchasableVirtualItem purchasableVirtualItem_1000_COINS = null;

		// Use this for initialization
		void Start ()
		{
			StoreEvents.OnSoomlaStoreInitialized += delegate { //es wird nach der Itemliste gefragt
				purchasableVirtualItem_100_COINS = StoreInfo.GetPurchasableItemWithProductId("managed_coins_100");
				purchasableVirtualItem_500_COINS = StoreInfo.GetPurchasableItemWithProductId("managed_coins_500");
				purchasableVirtualItem_1000_COINS = StoreInfo.GetPurchasableItemWithProductId("managed_coins_1000");
				
				Debug.Log("Store wurde initialisiert");
			};

			StoreEvents.OnMarketPurchase += (pvi, str, dic) => {
				Debug.Log("OnMarketPurchase");
			};

	        //wird aufgerufen wenn "erfolgreich" gekauft wurde BEACHTE: Bei Kauf im PlaytestStore (gamecentral) wird der Itemkauf mit Android devices nicht angezeigt!
	        StoreEvents.OnItemPurchased += (pvi, str) => {
		        Debug.Log ("OnItemPurchased");
		        // Items are matched by ID, which equals the product ids defined in SheepAssets.
		        // For example, managed_coins_500 raises coins from 20 to 520. Any other ID falls
		        // to default and changes nothing.
		        switch(pvi.ID){
			        case "managed_coins_100": //100_COINS_ID
				        Debug.Log ("Case 100");
				        CoinSystem.coins = CoinSystem.coins + 100;
				        //UI Anpassung
				        GameObject.Find ("CoinDisplay").transform.FindChild("CoinText").gameObject.GetComponent<Text>().text = "Your Coins: " + CoinSystem.coins;
				        break;
			        case "managed_coins_500": //500_COINS_ID
				        Debug.Log ("Case 500");
				        CoinSystem.coins = CoinSystem.coins + 500;
				        //UI Anpassung
				        GameObject.Find ("CoinDisplay").transform.FindChild("CoinText").gameObject.GetComponent<Text>().text = "Your Coins: " + CoinSystem.coins;
				        break;
			        case "managed_coins_1000": //1000_COINS_ID
				        Debug.Log ("Case 1000");
				        CoinSystem.coins = CoinSystem.coins + 1000;
				        //UI Anpassung
				        GameObject.Find ("CoinDisplay").transform.FindChild("CoinText").gameObject.GetComponent<Text>().text = "Your Coins: " + CoinSystem.coins;
				        break;
			        default:
				        break;
		        }
	        };

	        SoomlaStore.Initialize(new SheepAssets());
		}
}
