// Stand-in for NGUI's inventory example UIItemStorage (NGUI kit examples, not available here): a bag of
// maxItemCount item places; the slot widgets are built by the host.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;

    List<InvGameItem> mItems = new List<InvGameItem>();

    public List<InvGameItem> items
    {
        get {
            while (mItems.Count < maxItemCount) mItems.Add(null);
            return mItems;
        }
    }

    public InvGameItem GetItem(int slot)
    {
        return (slot >= 0 && slot < items.Count) ? mItems[slot] : null;
    }

    // Stores the item in the place and returns what was there; a place outside the bag takes nothing and
    // hands the item back.
    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= items.Count) return item;
        InvGameItem previous = mItems[slot];
        mItems[slot] = item;
        return previous;
    }
}
