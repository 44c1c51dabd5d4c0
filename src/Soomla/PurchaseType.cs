namespace Soomla
{
	public abstract class PurchaseType
	{
		public PurchaseType()
		{
		}
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			// This constructor always makes a consumable market item, so a non-consumable product
			// has to be built as a MarketItem and passed in.
			MarketItem = new MarketItem(productId, MarketItem.Consumable.CONSUMABLE, price);
		}

		public PurchaseWithMarket(MarketItem marketItem)
		{
			MarketItem = marketItem;
		}
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		/** Variables **/
		public string ItemId;
		public int Amount;

		/**
		 * Constructor
		 * 
		 * @param itemId Id of the item which it's balance is the "currency"
		 * @param amount Amount to take from "currency" (negative number = put back money)
		 */
		public PurchaseWithVirtualItem(string itemId, int amount) 
		{
			ItemId = itemId;
			Amount = amount;
		}
	}
}
