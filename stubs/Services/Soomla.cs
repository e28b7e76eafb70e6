// Stand-in for the in-app billing service (Soomla.Store), which is not rebuilt: it keeps the store
// assets and answers every purchase unpaid. Only a test's own call sets it paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class VirtualCurrency { }
    public class VirtualCurrencyPack { }
    public class VirtualCategory { }

    public class MarketItem
    {
        public string ProductId;
        public double Price;
        public string MarketPriceAndCurrency = string.Empty;
        public string MarketTitle = string.Empty;
        public string MarketDescription = string.Empty;
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;
        public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem { ProductId = productId, Price = price }; }
    }

    public class PurchasableVirtualItem
    {
        public string ID;
        public string Name;
        public string Description;
        public PurchaseType PurchaseType;
        public string ItemId { get { return ID; } }
    }

    public class VirtualGood : PurchasableVirtualItem { }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
        {
            Name = name;
            Description = description;
            ID = itemId;
            PurchaseType = purchaseType;
        }
    }

    public static class StoreEvents
    {
        public static event Action OnSoomlaStoreInitialized;
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

        internal static void Initialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }

        internal static void Purchased(PurchasableVirtualItem item)
        {
            // Both purchase events fire at once with an empty payload and token; this stub has no
            // failure or cancel event, so an unpaid purchase reports nothing at all.
            if (OnMarketPurchase != null) OnMarketPurchase(item, string.Empty, new Dictionary<string, string>());
            if (OnItemPurchased != null) OnItemPurchased(item, string.Empty);
        }

        internal static void Reset()
        {
            OnSoomlaStoreInitialized = null;
            OnMarketPurchase = null;
            OnItemPurchased = null;
        }
    }

    public static class SoomlaStore
    {
        internal static VirtualGood[] goods;

        public static void Initialize(IStoreAssets assets)
        {
            goods = assets.GetGoods();
            foreach (VirtualGood good in goods)
            {
                MarketItem market = ((PurchaseWithMarket)good.PurchaseType).MarketItem;
                market.MarketTitle = good.Name;
                market.MarketDescription = good.Description;
                // The price text is built here from the given price, e.g. 0.99 gives "$0.99",
                // rather than coming from the billing service's market details as in the real
                // store.
                market.MarketPriceAndCurrency = "$" + market.Price.ToString("0.00", CultureInfo.InvariantCulture);
            }
            StoreEvents.Initialized();
        }

        internal static void Reset()
        {
            goods = null;
            StoreInventory.paid = false;
            StoreEvents.Reset();
        }
    }

    public static class StoreInfo
    {
        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
        {
            if (SoomlaStore.goods == null) return null;
            return SoomlaStore.goods.FirstOrDefault(g => ((PurchaseWithMarket)g.PurchaseType).MarketItem.ProductId == productId);
        }
    }

    public static class StoreInventory
    {
        /// <summary>Unpaid unless a test sets it: then a purchase goes through.</summary>
        public static bool paid;

        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item = SoomlaStore.goods == null ? null : SoomlaStore.goods.FirstOrDefault(g => g.ID == itemId);
            if (paid && item != null) StoreEvents.Purchased(item);
        }
    }
}
