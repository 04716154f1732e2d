/*
 * Replaces this object's children with m_ElemCount copies of m_ElemPreb and labels each with a
 * number. Each copy is then added through UISimpleGrid.AddItemToGrid with the m_Shifting offset.
 * For example, a start of 1, an interval of 2 and a count of 3 give labels 1, 3 and 5.
 */
using UnityEngine;

public class UIGridElemNumFiller : MonoBehaviour
{
    [SerializeField]
    private int m_ElemCount;
    [SerializeField]
    private GameObject m_ElemPreb;
    [SerializeField]
    private UISimpleGrid m_Grid;
    [SerializeField]
    private int m_StartNum = 1;
    [SerializeField]
    private int m_Interval = 1;
    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    void Awake()
    {
        if (m_Grid == null)
        {
            m_Grid = GetComponent<UISimpleGrid>();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Removes the existing children. Unity's Destroy takes effect at the end of the frame.
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            Transform trans = transform.GetChild(i);
            Destroy(trans.gameObject);
        }

        if (m_ElemPreb != null && m_Grid != null)
        {
            int curNum = m_StartNum;
            for (int i = 0; i < m_ElemCount; ++i)
            {
                GameObject go = (GameObject)Instantiate(m_ElemPreb, m_ElemPreb.transform.position, m_ElemPreb.transform.rotation);
                if (go != null)
                {
                    UILabel label = go.GetComponentInChildren<UILabel>();
			        if (label != null)
			        {
				        label.text = curNum.ToString();
			        }
                    m_Grid.AddItemToGrid(go, m_Shifting);
                    // The number advances only for copies that were actually created.
                    curNum += m_Interval;
                }
            }
        }
    }
}
