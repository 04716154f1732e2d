/*
 * Shows the bless words that can be chosen for one friend and sends the chosen one. SetWordInfo
 * stores the friend id, fills a pooled list with one item per entry of m_BlessWordList, checks the
 * first item and makes its index the current choice. Each item's button sends its messages to this
 * object, so OnChooseBlessWord updates m_BlessWord, and OnClickSendBlessBtn sends the id and word
 * to the festival control.
 */
using System.Collections.Generic;
using UnityEngine;

public class FestivalUI_BlessWord : MonoBehaviour
{
    [SerializeField]
    private FestivalUI_Control m_Control;

    [SerializeField]
    private UIDraggablePanel m_WordPanel;
    [SerializeField]
    private UISimpleGrid m_WordGrid;
    [SerializeField]
    private GameObject m_WordPrefab;
    private int mOccupyCount;

    private uint m_FriendId;
    /// <summary>
    /// Word index that will be sent. Every fill sets it to the first item, so sending without a
    /// choice sends that word.
    /// </summary>
    private byte m_BlessWord;
    private List<FestivalUI_BlessWordItem> m_WordList = new List<FestivalUI_BlessWordItem>();

    public void SetWordInfo(uint id)
    {
        m_FriendId = id;
        // Resetting the count before hiding hides every pooled item; the loop then shows one item
        // per word.
        RecycleOccupyItem();
        HideAllItem();
        for (int i = 0; i < AllActivityData.m_BlessInfo.m_BlessWordList.Count; i++)
        {
            FestivalUI_BlessWordItem item = OccupyItem();
            if (item != null)
            {
                // Every item gets the same radio root, the grid's transform.
                item.SetWordItem(AllActivityData.m_BlessInfo.m_BlessWordList[i], this, m_WordGrid.transform);
            }
        }
        m_WordList[0].WordCheckBox.CheckedInstantly = true;
        m_BlessWord = m_WordList[0].m_WordIndex;
        m_WordPanel.ResetPosition();
    }

    private void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }
    private void HideAllItem()
    {
        for (int i = mOccupyCount; i < m_WordList.Count; ++i)
        {
            m_WordList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reuses the next pooled item, or makes a new one and adds it to the grid and the pool. A copy
    /// without the item component is destroyed and null is returned.
    /// </summary>
    private FestivalUI_BlessWordItem OccupyItem()
    {
        FestivalUI_BlessWordItem item = null;

        if (mOccupyCount < m_WordList.Count)
        {
            item = m_WordList[mOccupyCount];
            item.gameObject.SetActive(true);

            ++mOccupyCount;
        }
        else
        {
            GameObject prefab = (GameObject)GameObject.Instantiate(
                            m_WordPrefab, m_WordPrefab.transform.position, m_WordPrefab.transform.rotation);
            if (prefab != null)
            {
                item = prefab.GetComponent<FestivalUI_BlessWordItem>();
                if (item != null)
                {
                    m_WordGrid.AddItemToGrid(prefab);
                    m_WordList.Add(item);
                    ++mOccupyCount;

                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    GameObject.Destroy(prefab);
                }
            }
        }

        return item;
    }

    void OnClickCloseBtn()
    {
        this.gameObject.SetActive(false);
    }

    void OnClickSendBlessBtn()
    {
        m_Control.RequestSendBlessWord(m_FriendId,m_BlessWord);
    }

    void OnChooseBlessWord(GameObject go)
    {
        if (go != null)
        {
            FestivalUI_BlessWordItem info = go.GetComponent<FestivalUI_BlessWordItem>();
            if (info != null)
            {
                m_BlessWord = info.m_WordIndex;
            }
        }
    }

}
