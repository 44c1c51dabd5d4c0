// Stand-in for NGUI's inventory example InvBaseItem (NGUI kit examples, not available here): the template
// of an item as a database lists it (id within its database, name, equipment slot, item level range).
using System;

[Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Weapon,
        Shield,
        Body,
        Shoulder,
        Bracers,
        Boots,
        Trinket,
        _LastDoNotUse,
    }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public string iconName = "";
}
