// Stand-in for Soomla's StoreEvents (Soomla Unity store, not available here): the static callbacks the store
// raises. As on a device, where the native store answers through the StoreEvents object, every event reaches
// the game on a later frame (queued on the frame loop), never inside the call that caused it.
using System;
using UnityEngine;

namespace Soomla
{
    public class StoreEvents : MonoBehaviour
    {
        public static Action<PurchasableVirtualItem, string> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketRefund;
        public static Action<PurchasableVirtualItem> OnItemPurchased;
        public static Action<EquippableVG> OnGoodEquipped;
        public static Action<EquippableVG> OnGoodUnEquipped;
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static Action OnBillingSupported;
        public static Action OnBillingNotSupported;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action<string> OnUnexpectedErrorInStore;
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static Action OnRestoreTransactionsStarted;
        public static Action<bool> OnRestoreTransactionsFinished;
        public static Action OnStoreControllerInitialized;
        public static Action OnIabServiceStarted;
        public static Action OnIabServiceStopped;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        // Queues an event for the next frame; the field is read then, so handlers set in between are the
        // ones called.
        internal static void Post(Action raise)
        {
            Host.RunOnMainThread(raise);
        }
    }
}
