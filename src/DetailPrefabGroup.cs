/*
 * Plain holder pairing a byte type id with a column-title prefab and an item prefab.
 */
using UnityEngine;

public class DetailPrefabGroup {
    public byte TypeId {
        get;
        set;
    }

    public GameObject ColTitlePrefab {
        get;
        set;
    }

    public GameObject ItemPrefab {
        get;
        set;
    }
}
