// Stand-in for NGUI's inventory example InvDatabase (NGUI kit examples, not available here): a list of base
// items under a database id; every enabled database is listed, and a 32-bit item id is
// (databaseID << 16) | id16.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mAll = new List<InvDatabase>();

    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list
    {
        get {
            mAll.RemoveAll(db => db == null);
            return mAll.ToArray();
        }
    }

    void OnEnable()
    {
        if (!mAll.Contains(this)) mAll.Add(this);
    }

    void OnDisable()
    {
        mAll.Remove(this);
    }

    InvBaseItem GetItem(int id16)
    {
        foreach (InvBaseItem item in items) {
            if (item != null && item.id16 == id16) return item;
        }
        return null;
    }

    public static InvBaseItem FindByID(int id32)
    {
        int dbID = (id32 >> 16) & 0xFFFF;
        int id16 = id32 & 0xFFFF;
        foreach (InvDatabase db in list) {
            if (db.databaseID == dbID) return db.GetItem(id16);
        }
        return null;
    }
}
