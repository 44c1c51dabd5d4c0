// Stand-in for Soomla's StoreController (Soomla Unity store, not available here): takes the catalogue and
// runs market purchases. There is no market here: a purchase answers "cancelled" (not paid) on a later frame.
// Only a test's own call to AnswerPaidForTest(true) makes purchases answer paid; nothing else sets it.
using System.Threading;
using UnityEngine;

namespace Soomla
{
    public static class StoreController
    {
        static volatile bool sAnswerPaid;
        static int sPurchaseCount;

        // Test hook: while set, market purchases answer paid (OnMarketPurchase, the item given,
        // OnItemPurchased); otherwise (the default) they answer OnMarketPurchaseCancelled.
        public static void AnswerPaidForTest(bool paid)
        {
            sAnswerPaid = paid;
        }

        public static void Initialize(IStoreAssets storeAssets)
        {
            if (storeAssets == null) {
                StoreUtils.LogError("SOOMLA StoreController", "No IStoreAssets given; the store is not initialized.");
                return;
            }
            StoreInfo.Initialize(storeAssets);
            StoreEvents.Post(() => {
                if (StoreEvents.OnStoreControllerInitialized != null) StoreEvents.OnStoreControllerInitialized();
            });
        }

        public static void BuyMarketItem(string productId)
        {
            PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId(productId);
            bool paid = sAnswerPaid;
            string token = "stand-in-token-" + Interlocked.Increment(ref sPurchaseCount);

            StoreEvents.Post(() => {
                if (StoreEvents.OnMarketPurchaseStarted != null) StoreEvents.OnMarketPurchaseStarted(pvi);
            });
            StoreEvents.Post(() => {
                if (!paid) {
                    Debug.Log("SOOMLA StoreController market purchase of " + productId + " answered: cancelled (not paid)");
                    if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(pvi);
                    return;
                }
                Debug.Log("SOOMLA StoreController market purchase of " + productId + " answered: paid (test)");
                if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(pvi, token);
                StoreInventory.GiveItem(pvi.ItemId, 1);
                StoreEvents.Post(() => {
                    if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(pvi);
                });
            });
        }
    }
}
