// Stand-in for NGUI's inventory example UIItemSlot (NGUI kit examples, not available here): the base of a
// slot widget. Each frame it shows the observed item (name on the label, icon name on the sprite); a click
// swaps the item held on the cursor (one for all slots) with the slot's item, the way the demo's drag and
// drop does.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
    public UISprite icon;
    public UILabel label;

    static InvGameItem mHeld;

    public static InvGameItem heldItem
    {
        get { return mHeld; }
        set { mHeld = value; }
    }

    protected abstract InvGameItem observedItem { get; }

    // Puts the item into the slot and returns the item that was there (or the item itself if refused).
    protected abstract InvGameItem Replace(InvGameItem item);

    public InvGameItem shownItem
    {
        get { return observedItem; }
    }

    protected virtual void OnClick()
    {
        mHeld = Replace(mHeld);
        Refresh();
    }

    protected virtual void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        InvGameItem item = observedItem;
        if (label != null) label.text = item != null ? item.name : "";
        if (icon != null) icon.spriteName = (item != null && item.baseItem != null) ? item.baseItem.iconName : "";
    }
}
