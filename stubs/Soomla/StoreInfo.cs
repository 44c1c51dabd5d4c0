// Stand-in for Soomla's StoreInfo (Soomla Unity store, not available here): the catalogue taken from the
// IStoreAssets given to StoreController.Initialize, looked up by item id or market product id.
using System.Collections.Generic;

namespace Soomla
{
    public static class StoreInfo
    {
        static readonly object mLock = new object();
        static List<VirtualCurrency> mCurrencies = new List<VirtualCurrency>();
        static List<VirtualGood> mGoods = new List<VirtualGood>();
        static List<VirtualCurrencyPack> mPacks = new List<VirtualCurrencyPack>();
        static List<NonConsumableItem> mNonConsumables = new List<NonConsumableItem>();
        static List<VirtualCategory> mCategories = new List<VirtualCategory>();

        static List<T> NonNull<T>(T[] items) where T : class
        {
            List<T> list = new List<T>();
            if (items != null) {
                foreach (T item in items) {
                    if (item != null) list.Add(item);
                }
            }
            return list;
        }

        internal static void Initialize(IStoreAssets assets)
        {
            lock (mLock) {
                mCurrencies = NonNull(assets.GetCurrencies());
                mGoods = NonNull(assets.GetGoods());
                mPacks = NonNull(assets.GetCurrencyPacks());
                mNonConsumables = NonNull(assets.GetNonConsumableItems());
                mCategories = NonNull(assets.GetCategories());
            }
        }

        public static List<VirtualCurrency> GetVirtualCurrencies()
        {
            lock (mLock) return new List<VirtualCurrency>(mCurrencies);
        }

        public static List<VirtualGood> GetVirtualGoods()
        {
            lock (mLock) return new List<VirtualGood>(mGoods);
        }

        public static List<VirtualCurrencyPack> GetVirtualCurrencyPacks()
        {
            lock (mLock) return new List<VirtualCurrencyPack>(mPacks);
        }

        static IEnumerable<VirtualItem> All()
        {
            List<VirtualItem> all = new List<VirtualItem>();
            lock (mLock) {
                all.AddRange(mCurrencies);
                all.AddRange(mGoods);
                all.AddRange(mPacks);
                all.AddRange(mNonConsumables);
            }
            return all;
        }

        public static VirtualItem GetItemByItemId(string itemId)
        {
            foreach (VirtualItem item in All()) {
                if (item.ItemId == itemId) return item;
            }
            throw new VirtualItemNotFoundException("itemId", itemId);
        }

        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
        {
            foreach (VirtualItem item in All()) {
                PurchasableVirtualItem pvi = item as PurchasableVirtualItem;
                if (pvi != null && pvi.MarketItem != null && pvi.MarketItem.ProductId == productId) return pvi;
            }
            throw new VirtualItemNotFoundException("productId", productId);
        }
    }
}
