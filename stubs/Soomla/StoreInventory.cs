// Stand-in for Soomla's StoreInventory (Soomla Unity store, not available here): item balances kept in memory
// for this run; buying goes through the market, StoreController (answered not paid).
using System.Collections.Generic;

namespace Soomla
{
    public static class StoreInventory
    {
        static readonly Dictionary<string, int> mBalances = new Dictionary<string, int>();

        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
            if (pvi == null) throw new VirtualItemNotFoundException("itemId", itemId);

            StoreController.BuyMarketItem(pvi.MarketItem.ProductId);
        }

        public static int GetItemBalance(string itemId)
        {
            VirtualItem item = StoreInfo.GetItemByItemId(itemId);
            lock (mBalances) {
                int balance;
                mBalances.TryGetValue(item.ItemId, out balance);
                return balance;
            }
        }

        public static void GiveItem(string itemId, int amount)
        {
            VirtualItem item = StoreInfo.GetItemByItemId(itemId);

            VirtualCurrencyPack pack = item as VirtualCurrencyPack;
            if (pack != null) {
                GiveItem(pack.CurrencyItemId, pack.CurrencyAmount * amount);
                return;
            }
            if (item is NonConsumableItem) {
                SetBalance(item, 1, 1);
                return;
            }
            int balance;
            lock (mBalances) {
                mBalances.TryGetValue(item.ItemId, out balance);
            }
            SetBalance(item, balance + amount, amount);
        }

        static void SetBalance(VirtualItem item, int balance, int added)
        {
            lock (mBalances) {
                mBalances[item.ItemId] = balance;
            }
            VirtualCurrency currency = item as VirtualCurrency;
            VirtualGood good = item as VirtualGood;
            if (currency != null) {
                StoreEvents.Post(() => {
                    if (StoreEvents.OnCurrencyBalanceChanged != null) StoreEvents.OnCurrencyBalanceChanged(currency, balance, added);
                });
            } else if (good != null) {
                StoreEvents.Post(() => {
                    if (StoreEvents.OnGoodBalanceChanged != null) StoreEvents.OnGoodBalanceChanged(good, balance, added);
                });
            }
        }
    }
}
