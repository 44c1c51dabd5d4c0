// Stand-in for Soomla's store item model (Soomla Unity store, not available here): virtual items, currencies,
// currency packs, goods, non-consumables, categories and market items, as plain data.
// The purchase type (Soomla.PurchaseType, PurchaseWithMarket) is declared in src/, which this assembly
// cannot see, so it is kept here as an object and its MarketItem read by field name.

namespace Soomla
{
    public abstract class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
            : base(name, description, itemId)
        {
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        // A Soomla.PurchaseType from src/: PurchaseWithMarket (field MarketItem).
        public object PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, object purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }

        public MarketItem MarketItem
        {
            get { return FieldOf(PurchaseType, "MarketItem") as MarketItem; }
        }

        internal static object FieldOf(object obj, string field)
        {
            if (obj == null) return null;
            System.Reflection.FieldInfo f = obj.GetType().GetField(field);
            return f == null ? null : f.GetValue(obj);
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
                                   string currencyItemId, object purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public class NonConsumableItem : PurchasableVirtualItem
    {
        public NonConsumableItem(string name, string description, string itemId, object purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public VirtualGood(string name, string description, string itemId, object purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    // named by src's event handlers only; no good of these kinds is made
    public class EquippableVG : VirtualGood
    {
        EquippableVG() : base(null, null, null, null) { }
    }

    public class UpgradeVG : VirtualGood
    {
        UpgradeVG() : base(null, null, null, null) { }
    }

    public class VirtualCategory
    {
    }

    public class MarketItem
    {
        public enum Consumable
        {
            NONCONSUMABLE,
            CONSUMABLE,
            SUBSCRIPTION,
        }

        public string ProductId;
        public Consumable consumable;
        public double Price;

        public MarketItem(string productId, Consumable consumable, double price)
        {
            ProductId = productId;
            this.consumable = consumable;
            Price = price;
        }
    }
}
