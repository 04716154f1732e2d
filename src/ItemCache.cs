using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of items made from a prefab under a parent. ResetCache hides them all; OccupyItem hands them
/// out again in the same order, and makes a new one only when all are in use.
/// </summary>
public class ItemCache<T> where T : CacheItemBase
{
    protected GameObject m_Prefab;
    protected List<T> m_Items = new List<T>();
    protected int m_nOccupied = 0;

    private Transform m_Parent;

    public ItemCache(GameObject prefab, Transform parent)
    {
        m_Prefab = prefab;
        m_Parent = parent;
    }

    protected ItemCache(GameObject prefab)
    {
        m_Prefab = prefab;
    }

    public void ResetCache()
    {
        for (int i = 0; i < m_Items.Count; ++i)
        {
            if (m_Items[i] != null)
            {
                m_Items[i].gameObject.SetActive(false);
            }
        }
        m_nOccupied = 0;
    }

    public T OccupyItem()
    {
        T item = null;
        if (m_nOccupied < m_Items.Count)
        {
            item = m_Items[m_nOccupied];
        }
        else
        {
            GameObject go = Object.Instantiate(m_Prefab) as GameObject;
            if (go != null)
            {
                item = go.GetComponent<T>();
                PlaceNewItem(go);
            }
            m_Items.Add(item);
        }
        ++m_nOccupied;

        if (item != null)
        {
            item.gameObject.SetActive(true);
        }
        return item;
    }

    protected virtual void PlaceNewItem(GameObject go)
    {
        Vector3 scale = go.transform.localScale;
        go.transform.parent = m_Parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = scale;
    }
}
