using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid that lays items out in the order they are added: m_MaxPerLine to a line from left to right,
/// lines going down, each item at the cell of its index plus an optional offset and set to
/// m_ItemScale.
/// </summary>
public class UISimpleGrid : MonoBehaviour
{
    [SerializeField]
    private int m_MaxPerLine = 1;
    [SerializeField]
    private float m_CellWidth = 200f;
    [SerializeField]
    private float m_CellHeight = 200f;
    [SerializeField]
    private Vector3 m_ItemScale = Vector3.one;

    private List<GameObject> m_GridItems = new List<GameObject>();

    public int MaxPerLine
    {
        get { return m_MaxPerLine; }
    }

    public float CellWidth
    {
        get { return m_CellWidth; }
    }

    public float CellHeight
    {
        get { return m_CellHeight; }
    }

    public List<GameObject> GridItems
    {
        get { return m_GridItems; }
    }

    public void AddItemToGrid(GameObject go)
    {
        AddItemToGrid(go, Vector3.zero);
    }

    public void AddItemToGrid(GameObject go, Vector3 offset)
    {
        // A zero per-line count puts every item on one line.
        int nIndex = m_GridItems.Count;
        int nX = nIndex;
        int nY = 0;
        if (m_MaxPerLine > 0)
        {
            nX = nIndex % m_MaxPerLine;
            nY = nIndex / m_MaxPerLine;
        }

        go.transform.parent = transform;
        go.transform.localScale = m_ItemScale;
        go.transform.localPosition = new Vector3(m_CellWidth * nX, -m_CellHeight * nY, 0f) + offset;
        m_GridItems.Add(go);
    }

    public void DestoryItems()
    {
        for (int i = 0; i < m_GridItems.Count; ++i)
        {
            if (m_GridItems[i] != null)
            {
                Destroy(m_GridItems[i]);
            }
        }
        m_GridItems.Clear();
    }
}
