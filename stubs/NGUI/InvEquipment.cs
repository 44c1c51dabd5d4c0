// Stand-in for NGUI's inventory example InvEquipment (NGUI kit examples, not available here): the items a
// character wears, one per equipment slot.
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse - 1];

    static int IndexOf(InvBaseItem.Slot slot)
    {
        if (slot <= InvBaseItem.Slot.None || slot >= InvBaseItem.Slot._LastDoNotUse) return -1;
        return (int)slot - 1;
    }

    // Puts the item (or nothing, for null) in the slot and returns what was there. An item that does not
    // belong in that slot is handed back and nothing changes.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        int index = IndexOf(slot);
        if (index < 0) return item;
        if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
        InvGameItem previous = mItems[index];
        mItems[index] = item;
        return previous;
    }

    // Equips the item in its own slot; returns the item it replaced (or the item itself when it has no slot).
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return item;
        return Replace(item.baseItem.slot, item);
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        int index = IndexOf(slot);
        if (index < 0) return null;
        return mItems[index];
    }
}
