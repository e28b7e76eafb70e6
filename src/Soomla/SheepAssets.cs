using System;
using Soomla.Store;
using Soomla;


namespace Soomla
{
	/// <summary>
	/// Display data for one store product; each field stays an empty string when the product is
	/// unknown.
	/// </summary>
	public class ItemData {
		public string Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string Price { get; set; }
		public string MarketPriceAndCurrency { get; set; }

		public ItemData() {
			Id = string.Empty;
			Title = string.Empty;
			Description = string.Empty;
			Price = string.Empty;
			MarketPriceAndCurrency = string.Empty;
		}
	}

    /// <summary>
    /// Store schema: the coin packs are single-use goods bought through the market, with no virtual
    /// currency or categories.
    /// </summary>
    public class SheepAssets : IStoreAssets {

        #region IMPLEMENATION IStoreAssets

        /** (i.) Version Management
         * This is your version number. It is very important for the store.
         * The store saves a local version of the schema that it builds from
         * this file.
         * If a user upgrades his game, the version here will be greater than the
         * version saved in the user's device. So the store will update itself
         * with the schema from this file.
         * If you edited your schema, you want to increase the version number here so the
         * store will update itself.
         * 
         * IMPORTANT: ALWAYS INCREASE THE VALUE. NEVER DECREASE.
         */
        public int GetVersion() {
        	// The store rebuilds its saved schema only when this number goes up.
        	return 0;
		}

        /** (ii.) Virtual Currency  
         * Virtual currencies are the in game currencies. 
         */
		public VirtualCurrency[] GetCurrencies() {
			// Coins are kept in CoinSystem.coins and not in a store currency, so this list is
			// empty.
			return new VirtualCurrency[]{};
		}

        /** (iii.) Virtual Goods  
         * Virtual Goods are the goods that are sold and bought in the market.
         * There are 3 types of virtual goods: LifeTimeVG, EquippableVG and
         * SingleUsageVG.
         * In this section define all your goods.
         */

		public static VirtualGood COIN_100_ITEM = new SingleUseVG(
		"100 Coins",
		"Buy 100 Coins",
		COIN_100_ID,
		new PurchaseWithMarket(
			COIN_100_ID, 0.79));

		/// <summary>
		/// The same string is both the item id and the market product id, and it must match the
		/// cases in SheepBilling and ShowLocalizedPrice.
		/// </summary>
		public static VirtualGood COIN_500_ITEM = new SingleUseVG (
		"500 Coins",
		"Buy 500 Coins",
		COIN_500_ID,
		new PurchaseWithMarket(
			COIN_500_ID, 3.49));

		public static VirtualGood COIN_1000_ITEM = new SingleUseVG (
		"1000 Coins",
		"Buy 1000 Coins",
		COIN_1000_ID,
		new PurchaseWithMarket(
			COIN_1000_ID, 5.99));
        
		public VirtualGood[] GetGoods() {
			return new VirtualGood[]{
				COIN_100_ITEM,
				COIN_500_ITEM,
				COIN_1000_ITEM
			};
		}

        /** (iv.) Virtual Currency Packs  
         * Virtual Currency Packs are packs of a virtual currency that are bought
         * from the market. For example: 12,000 gold coins for $0.99.
         */
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{};
		}

        /** (v.) Virtual Categories 
		 * Virtual Categories are optional. They are meant to simplify the display
		 * of the goods in the market for the user.
		 * For example: "Gold Coins" could be a category of all the goods that are
		 * paid for with the gold coins virtual currency. 
		 * A good doesn't have to be part of a category. Categories are used when
		 * calling the StoreInventory.GetGoodsList with a category name.
		 * Invoke it with an empty string or null if you don't need a category.
         */
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{};
		}

        #endregion

		public const string COIN_100_ID = "managed_coins_100";

		public const string COIN_500_ID = "managed_coins_500";

		public const string COIN_1000_ID = "managed_coins_1000";


		//filled in SheepBilling wenn Marketbilling zurück....
		public static ItemData GetItem(string itemID)
		{
			// Called before the store is ready, or for an unknown id, it returns empty strings and
			// not null.
			ItemData itemData = new ItemData();
			PurchasableVirtualItem purchasableVirtualItem = StoreInfo.GetPurchasableItemWithProductId(itemID); 
			if (purchasableVirtualItem != null) {
				// This cast throws if the item is not bought through PurchaseWithMarket; every
				// good defined here is.
				MarketItem marketItem = ((PurchaseWithMarket)purchasableVirtualItem.PurchaseType).MarketItem;
				itemData.Id = itemID;
				itemData.Title = marketItem.MarketTitle;
				itemData.Description = marketItem.MarketDescription;
				itemData.Price = marketItem.Price.ToString();
				itemData.MarketPriceAndCurrency = marketItem.MarketPriceAndCurrency;
			}
			return itemData;
		}
    }
}
