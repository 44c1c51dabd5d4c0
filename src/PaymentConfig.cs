/*
 * Two IItemConfig implementations describe the same four consumable packs: one uses offline
 * billing codes and the other uses store product ids. PaymentController picks one config at
 * startup and later looks items up through the matching static ItemIdN. Each ItemIdN must
 * therefore stay equal to the id given to the corresponding Item in GetItems.
 */
using UnityEngine;
using DORVARA.Payment;

/// <summary>
/// for offline items.
/// </summary>
public class OfflinePaymentConfig : IItemConfig
{
    public int GetVersion()
    {
        return 1;
    }

    public Item[] GetItems()
    {
        // Ids come from the static properties below, so a lookup by OfflinePaymentConfig.ItemIdN
        // finds these entries. This overload also takes a display name and an explicit
        // ItemType.Consumable.
        Item[] items = new Item[]{
			new Item (OfflinePaymentConfig.ItemId1, "30宝石", 1, 2.0, 30, ItemType.Consumable),
			new Item (OfflinePaymentConfig.ItemId2, "180宝石", 2, 10.0, 180, ItemType.Consumable),
			new Item (OfflinePaymentConfig.ItemId3, "380宝石", 3, 20.0, 380, ItemType.Consumable),
			new Item (OfflinePaymentConfig.ItemId4, "600宝石", 4, 30.0, 600, ItemType.Consumable)
		};

        return items;
    }

    /// <summary>
    /// Offline billing codes; PaymentController picks these instead of the store ids when
    /// DORVARA.Config.UseOfflineUniyPay is set.
    /// </summary>
    public static string ItemId1
    {
        get
        {
            return "5040965";
        }
    }

    public static string ItemId2
    {
        get
        {
            return "5040966";
        }
    }

    public static string ItemId3
    {
        get
        {
            return "5040967";
        }
    }

    public static string ItemId4
    {
        get
        {
            return "5040968";
        }
    }

    #region IItemConfig implementation

    /// <summary>
    /// Returns null rather than an empty array, so code that iterates the result has to check for
    /// null first.
    /// </summary>
    public Item[] GetNonconsumableItems()
    {
        return null;
    }

    #endregion

}

public class PaymentConfig : IItemConfig
{
    public int GetVersion()
    {
        return 1;
    }
    public Item[] GetItems()
    {
        // The same four packs use the shorter Item overload. These ids are what PaymentController
        // passes to GetItem when DORVARA.Config.UseOfflineUniyPay is off.
        Item[] items = new Item[]{
			new Item (ItemId1, 1, 6.0, 100),
			new Item (ItemId2, 2, 30.0, 550),
			new Item (ItemId3, 3, 68.0, 1500),
			new Item (ItemId4, 4, 108.0, 2700)
		};

        return items;
    }

    public static string ItemId1
    {
        get
        {
            return "com.renlaro.crazygun.diamond100";
        }
    }

    public static string ItemId2
    {
        get
        {
            return "com.renlaro.crazygun.diamond550";
        }
    }

    public static string ItemId3
    {
        get
        {
            return "com.renlaro.crazygun.diamond1500";
        }
    }

    public static string ItemId4
    {
        get
        {
            return "com.renlaro.crazygun.diamond2700";
        }
    }

    #region IItemConfig implementation
    
    public Item[] GetNonconsumableItems()
    {
        // Returns null here too, not an empty array.
        return null;
    }
    
    #endregion
}
