// Stand-in for NGUI's inventory example InvGameItem (NGUI kit examples, not available here): one item
// instance made from a base item, with its own quality and item level.
using System;

[Serializable]
public class InvGameItem
{
    public enum Quality
    {
        Broken,
        Cursed,
        Damaged,
        Worn,
        Sturdy,
        Polished,
        Improved,
        Crafted,
        Superior,
        Enchanted,
        Epic,
        Legendary,
        _LastDoNotUse,
    }

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    readonly int mBaseItemID;
    readonly InvBaseItem mBaseItem;

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        mBaseItemID = id;
        mBaseItem = baseItem;
    }

    public InvBaseItem baseItem
    {
        get { return mBaseItem; }
    }

    public string name
    {
        get { return mBaseItem == null ? null : quality + " " + mBaseItem.name; }
    }
}
