// Stand-in for Soomla's store item model (Soomla Unity store, not available here): virtual items, currencies,
// currency packs, goods, non-consumables, categories and market items, as plain data.
// The purchase type (Soomla.PurchaseType, PurchaseWithMarket, PurchaseWithVirtualItem) is declared in src/,
// which this assembly cannot see, so it is kept here as an object and read by its field names.
using System.Collections.Generic;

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
        // A Soomla.PurchaseType from src/: PurchaseWithMarket (field MarketItem) or PurchaseWithVirtualItem
        // (fields ItemId, Amount).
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

    public class EquippableVG : VirtualGood
    {
        public EquippableVG(string name, string description, string itemId, object purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class UpgradeVG : VirtualGood
    {
        public string GoodItemId;

        public UpgradeVG(string goodItemId, string name, string description, string itemId, object purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            GoodItemId = goodItemId;
        }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds;
        }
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
