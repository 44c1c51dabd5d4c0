// Stand-in for Soomla's StoreInventory (Soomla Unity store, not available here): item balances kept in memory
// for this run; buying with the market goes through StoreController (answered not paid), buying with another
// virtual item takes its price from that item's balance.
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

            MarketItem market = pvi.MarketItem;
            if (market != null) {
                StoreController.BuyMarketItem(market.ProductId);
                return;
            }

            // Paid with a virtual item: fields ItemId and Amount of src's PurchaseWithVirtualItem.
            string payItemId = PurchasableVirtualItem.FieldOf(pvi.PurchaseType, "ItemId") as string;
            object amount = PurchasableVirtualItem.FieldOf(pvi.PurchaseType, "Amount");
            if (payItemId == null || !(amount is int)) {
                throw new System.InvalidOperationException("Item " + itemId + " has no purchase type the store knows.");
            }
            int price = (int)amount;
            if (GetItemBalance(payItemId) < price) throw new InsufficientFundsException(payItemId);

            StoreEvents.Post(() => {
                if (StoreEvents.OnItemPurchaseStarted != null) StoreEvents.OnItemPurchaseStarted(pvi);
            });
            TakeItem(payItemId, price);
            GiveItem(itemId, 1);
            StoreEvents.Post(() => {
                if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(pvi);
            });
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

        public static void TakeItem(string itemId, int amount)
        {
            VirtualItem item = StoreInfo.GetItemByItemId(itemId);
            if (item is VirtualCurrencyPack) return;
            int balance;
            lock (mBalances) {
                mBalances.TryGetValue(item.ItemId, out balance);
            }
            SetBalance(item, System.Math.Max(0, balance - amount), -amount);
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
