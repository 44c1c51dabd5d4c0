/*
 * Implements the payment service on top of the Soomla store. Initialize puts a StoreEvents
 * component on a new GameObject, creates a shared handler that subscribes a method to each store
 * event, and starts the store controller with an adapter that turns the item config into one
 * diamond currency, currency packs and non-consumable items. BuyItem adds four one-shot listeners
 * for the purchase outcome and starts the purchase by item id; the first outcome to fire reports
 * to the caller and removes all four. Once the controller reports it is initialized, the handler
 * loads cached catalog lists, which balance-change events then refresh.
 */
using UnityEngine;
using Soomla;
using System;
using System.Collections.Generic;

namespace DORVARA.Payment.Services
{
	public class AppStorePayService : IPaymentService
	{
        /// <summary>
        /// Held in a static field so the handler object stays referenced; each Initialize creates a
        /// new one, and its subscriptions are added to those already on StoreEvents.
        /// </summary>
        private static PaymentEventHandler handler;

        /// <summary>
        /// The result arrives through StoreEvents rather than a return value, so each call hooks
        /// its own listeners. None of them compares the event's item with this one, so the first
        /// matching store event for any item ends this call.
        /// </summary>
        public void BuyItem(Item item, Action<Item> succ, Action<string> fail) {
            
            // The callbacks are added beside the event handler's, and only they are removed once
            // the purchase ends.
            Action<PurchasableVirtualItem> purchased = null, cancelled = null;
            // Declared before assignment so that removeCallbacks can name them while the lambdas
            // are assigned further down.
            Action notSupported = null;
            Action<string> unexpectedError = null;
            // The closure reads the four variables when it runs, not when it is built, so it
            // removes the lambdas assigned below even though it is created before them.
            Action removeCallbacks = () => {
                StoreEvents.OnItemPurchased -= purchased;
                StoreEvents.OnBillingNotSupported -= notSupported;
                StoreEvents.OnUnexpectedErrorInStore -= unexpectedError;
                StoreEvents.OnMarketPurchaseCancelled -= cancelled;
            };
            //setup callback
            StoreEvents.OnItemPurchased += purchased = (PurchasableVirtualItem pvi) => {
                // succ receives the configured Item, not the store's pvi, so callers get back the
                // same object they bought.
                if (succ != null) {
                    succ(item);
                }
                removeCallbacks();
            };
            // Each failure path passes a fixed reason text to fail, except the unexpected-error
            // path below, which passes the store's own message.
            StoreEvents.OnBillingNotSupported += notSupported = () => {
                if (fail != null) {
                    fail("BillingNotSupported");
                }
                removeCallbacks();
            };

            StoreEvents.OnMarketPurchaseCancelled += cancelled = (PurchasableVirtualItem pvi) => {
                if (fail != null) {
                    fail("MarketPurchaseCancelled");
                }
                removeCallbacks();
            };

            StoreEvents.OnUnexpectedErrorInStore += unexpectedError = (System.String msg) => {
                if (fail != null) {
                    fail(msg);
                }
                removeCallbacks();
            };

            try {
                StoreInventory.BuyItem(item.ItemId);
            } catch (Exception ex) {
                // A synchronous exception means no store event will follow, so the listeners are
                // removed here before fail is called and the error is logged.
                removeCallbacks();
                if (fail != null) {
                    fail(ex.Message);
                }
                Debug.LogError(ex);
            }
        }

        /// <summary>
        /// The StoreEvents component is created first, then the handler, so that its listeners are
        /// attached before the controller starts, including the one that loads LocalStoreInfo when
        /// initialization completes.
        /// </summary>
        public void Initialize(IItemConfig config) {
            GameObject go = new GameObject("StoreEvents");
            go.AddComponent<StoreEvents>();
            handler = new PaymentEventHandler();
            StoreController.Initialize(new StoreAssetsAdapter(config));
        }

        /// <summary>
        /// Subscribes one method per store event in its constructor. Apart from the two
        /// balance-change methods and the controller-initialized method, each one only logs or does
        /// nothing; these run alongside any per-purchase listeners added by BuyItem.
        /// </summary>
        public class PaymentEventHandler 
        {
            public PaymentEventHandler() 
            {
                //Handling Market Events
                StoreEvents.OnMarketPurchase += onMarketPurchase;
                StoreEvents.OnMarketRefund += onMarketRefund;

                //Handling Inventory Events
                StoreEvents.OnItemPurchased += onItemPurchased;
                StoreEvents.OnGoodEquipped += onGoodEquipped;
                StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
                StoreEvents.OnGoodUpgrade += onGoodUpgrade;

                //Service Events
                StoreEvents.OnBillingSupported += onBillingSupported;
                StoreEvents.OnBillingNotSupported += onBillingNotSupported;
                StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
                StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
                StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;

                // Currency & Goods Balance Changed
                StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
                StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;

                // Market purchase cancelled by user
                StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;

                // Restore Transactions
                StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
                StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

                // Controller Inits
                StoreEvents.OnStoreControllerInitialized += onStoreControllerInitialized;

                // Iab Service Started/Stopped
                StoreEvents.OnIabServiceStarted += onIabServiceStarted;
                StoreEvents.OnIabServiceStopped += onIabServiceStopped;

            }

            public void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken) 
            {
                Debug.Log("onMarket Purchase");
            }

            public void onMarketRefund(PurchasableVirtualItem pvi) 
            {
                Debug.Log("onMarketRefund");
            }

            public void onItemPurchased(PurchasableVirtualItem pvi) 
            {
                Debug.Log("onItemPurchased");
            }

            public void onGoodEquipped(EquippableVG good) 
            {
                Debug.Log("onGoodEquipped");
            }

            public void onGoodUnequipped(EquippableVG good) 
            {
                Debug.Log("onGoodUnequipped");
            }

            public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) 
            {
                Debug.Log("onGoodUpgrade");
            }

            public void onBillingSupported() 
            {
                Debug.Log("onBillingSupported");
            }

            public void onBillingNotSupported() 
            {
                Debug.Log("onBillingNotSupported");
            }

            public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) 
            {
                Debug.Log("onMarketPurchaseStarted");
            }

            public void onItemPurchaseStarted(PurchasableVirtualItem pvi) 
            {
                Debug.Log("onItemPurchaseStarted");
            }

            public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) 
            {
                Debug.Log("onMarketPurchaseCancelled");
            }

            public void onUnexpectedErrorInStore(string message) 
            {
                Debug.Log("onUnexpectedErrorInStore");
            }

            public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) 
            {
                Debug.Log("onCurrencyBalanceChanged");
                // Re-reads every balance from the store inventory; UpdateBalances reads
                // VirtualCurrencies.Count, so it needs Init to have loaded that list first.
                LocalStoreInfo.UpdateBalances();
            }

            public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) 
            {
                Debug.Log("onGoodBalanceChanged");
                LocalStoreInfo.UpdateBalances();
            }

            public void onRestoreTransactionsStarted() 
            {
                Debug.Log("onRestoreTransactionsStarted");
            }

            public void onRestoreTransactionsFinished( bool success ) 
            {
                Debug.Log("onRestoreTransactionsFinished");
            }

            public void onStoreControllerInitialized() 
            {
                // Loads the cached catalog lists before anything reads them; the balance log below
                // runs only when at least one currency exists.
                LocalStoreInfo.Init();
                Debug.Log(">>>>>>>Store Controller Initialized");
				if (LocalStoreInfo.VirtualCurrencies.Count > 0)
				{
					// A VirtualItemNotFoundException from the balance lookup is logged and
					// swallowed, so initialization still completes.
					try {
						StoreUtils.LogDebug("SOOMLA ExampleEventHandler", "Currency balance:" + StoreInventory.GetItemBalance(LocalStoreInfo.VirtualCurrencies[0].ItemId));
					} catch (VirtualItemNotFoundException e)
					{
						StoreUtils.LogError("SOOMLA ExampleEventHandler", e.Message);
					}
				}
            }

            public void onIabServiceStarted() 
            {
            }

            public void onIabServiceStopped() 
            {
            }
        }

        /// <summary>
        /// Static cache of the store's currencies, goods, packs and balances, filled by Init and
        /// refreshed by UpdateBalances. DiamondBalance holds the balance of the currency at index 0
        /// of the store's list.
        /// </summary>
        private class LocalStoreInfo 
        {
            /// <summary>
            /// Keyed by good ItemId; entries are overwritten on each refresh and never removed.
            /// </summary>
            public static Dictionary<string, int> GoodsBalances = new Dictionary<string, int>();
            public static List<VirtualCurrency> VirtualCurrencies = null;
            public static List<VirtualGood> VirtualGoods = null;
            public static List<VirtualCurrencyPack> VirtualCurrencyPacks = null;
            public static int DiamondBalance;

            public static string diamondCurrencyId = null;

            public static void UpdateBalances() 
            {
                // Only the count is checked here, while VirtualGoods is null-checked below; the
                // currency list is expected to have been loaded by Init.
                if (VirtualCurrencies.Count > 0) 
                {
                    DiamondBalance = StoreInventory.GetItemBalance(diamondCurrencyId);
                }
                if (VirtualGoods != null) 
                {
                    foreach (var v in VirtualGoods) 
                    {
                        GoodsBalances[v.ItemId] = StoreInventory.GetItemBalance(v.ItemId);    
                    }
                }
            }

            public static void Init() 
            {
                VirtualCurrencies = StoreInfo.GetVirtualCurrencies();
                VirtualGoods = StoreInfo.GetVirtualGoods();
                VirtualCurrencyPacks = StoreInfo.GetVirtualCurrencyPacks();
                // Index 0 is taken without a count check, so Init needs at least one currency,
                // unlike onStoreControllerInitialized, which checks the count before reading it.
                diamondCurrencyId = VirtualCurrencies[0].ItemId;
                UpdateBalances();
            }

            /// <summary>
            /// Records the value in the local cache and passes the same number to the store
            /// inventory's GiveItem for the diamond currency.
            /// </summary>
            public static void SaveDiamond(int diamond) 
            {
                DiamondBalance = diamond;
                StoreInventory.GiveItem(diamondCurrencyId, diamond);
            }
        }

        /// <summary>
        /// Presents the item config as Soomla store assets: one diamond currency, no goods or
        /// categories, one currency pack per consumable config item and one non-consumable item per
        /// non-consumable config item.
        /// </summary>
        class StoreAssetsAdapter : IStoreAssets
        {
			public const string DIAMOND_CURRENCY_ITEM_ID = "currency_diamond";

			/// <summary>
			/// Shared by every adapter; the packs point at it through DIAMOND_CURRENCY_ITEM_ID
			/// rather than by reference.
			/// </summary>
			public static VirtualCurrency DIAMOND_CURRENCY = new VirtualCurrency("Diamond", string.Empty, DIAMOND_CURRENCY_ITEM_ID);

            IItemConfig cfg;

            public StoreAssetsAdapter(IItemConfig config) {
                cfg = config;
            }

            public int GetVersion() {
                // The store assets version comes straight from the item config.
                return cfg.GetVersion();
            }

            public VirtualCurrency[] GetCurrencies()
            {
                return new VirtualCurrency[]{DIAMOND_CURRENCY};
            }

            public VirtualGood[] GetGoods() 
            {
                return new VirtualGood[]{};
            }

            public VirtualCurrencyPack[] GetCurrencyPacks()
            {
                Item[] items = cfg.GetItems();
                if (items == null) {
                    items = new Item[] { };
                }
                // The array is sized to the whole config list, so an item whose type is not
                // Consumable leaves a null slot at its index; three items with the second
                // non-consumable give pack, null, pack.
                VirtualCurrencyPack[] vcps = new VirtualCurrencyPack[items.Length];
                for (int i=0; i<items.Length; i++) {
                    Item item = items[i];
                    if (item.Type == ItemType.Consumable) {
                        // Each pack grants Amount diamonds and is bought through the market under
                        // the item's own id and price; with Amount 100 the name is "100 Diamonds"
                        // and the description "buy 100 diamonds".
                        VirtualCurrencyPack pack = new VirtualCurrencyPack (
                            item.Amount+" Diamonds",
                            "buy "+item.Amount+" diamonds",
                            item.ItemId,
                            item.Amount,
                            DIAMOND_CURRENCY_ITEM_ID,
                            new PurchaseWithMarket(item.ItemId, item.Price));
                        vcps[i] = pack;
                    } else {
                        Debug.LogError("Item should be type of Consumable");
                    }
                }
                return vcps;
            }

            public VirtualCategory[] GetCategories()
            {
                return new VirtualCategory[]{};
            }

            public NonConsumableItem[] GetNonConsumableItems()
            {
                Item[] items = cfg.GetNonconsumableItems();
                if (items == null) {
                    items = new Item[] { };
                }
                // Sized like the config list, so an item of another type leaves a null entry at
                // its position.
                NonConsumableItem[] ncis = new NonConsumableItem[items.Length];
                for (int i=0; i<items.Length; i++) {
                    Item item = items[i];
                    if (item.Type == ItemType.NonConsumable) {
                        // Every non-consumable gets the same fixed name and description whatever
                        // the config says; only the id and price come from the item.
                        NonConsumableItem nc = new NonConsumableItem(
                            "No_Ads",
                            "remove ads",
                            item.ItemId,
                            new PurchaseWithMarket(new MarketItem(item.ItemId, MarketItem.Consumable.NONCONSUMABLE, item.Price)));
                        ncis[i] = nc;
                    } else {
                        Debug.LogError("NonConsumableItems should be type of NonConsumable");
                    }
                }
                return ncis;
            }
        }
    }
}
