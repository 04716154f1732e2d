/*
 * Builds one page of the stage map. It sets the zone map background, loading the atlas
 * asynchronously when it is not cached, then lays out a LanternZone_StageItem for each stage on
 * the page. Stage items are pooled in m_StageList, and mOccupyCount counts how many are in use. A
 * rebuild therefore reuses existing objects and instantiates new ones only when the page has more
 * stages than the pool. The lookup methods let the page list find a stage item or its position by
 * stage index.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

public class LanternZone_StagePageItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Background;
    [SerializeField]
    private UISimpleGrid m_Grid;
    [SerializeField]
    private GameObject m_Prefab;

    private LanternZone_StagePageList m_Control;

    private int mOccupyCount = 0;
    private List<LanternZone_StageItem> m_StageList = new List<LanternZone_StageItem>();

    //地图atlas
    private string m_MapAtlasName = string.Empty;

    public IEnumerator SetPageInfo(LanternZoneStagePageInfo info, LanternZone_StagePageList control, LanternZoneWndParam param)
    {
        IEnumerator itor = null;

        m_MapAtlasName = LanternData.m_CurZoneInfo.m_ZoneMapAtlas;
        UIAtlas mapAtlas = UIAtlasLoader.GetUIAtlas(m_MapAtlasName);
        // When the atlas is not cached, the load is stepped one frame at a time; if it still
        // cannot be found, the background keeps its previous atlas.
        if (mapAtlas == null)
        {
            itor = UIAtlasLoader.LoadUIAtlasAsync(m_MapAtlasName);
            while (itor.MoveNext())
            {
                yield return null;
            }
            mapAtlas = UIAtlasLoader.GetUIAtlas(m_MapAtlasName);
            if (mapAtlas != null)
            {
                m_Background.atlas = mapAtlas;
            }
        }
        else
        {
            m_Background.atlas = mapAtlas;
        }
        // The sprite name is set in every case, including when the atlas could not be loaded.
        m_Background.spriteName = LanternData.m_CurZoneInfo.m_ZoneMapName; ;

        m_Control = control;

        // Resetting the count to zero makes HideAllItem hide every pooled item, and OccupyItem
        // shows again the ones needed; for example, with 5 pooled items and 3 stages, all 5 are
        // hidden and the first 3 are shown again.
        RecycleOccupyItem();
        HideAllItem();
        int i = 0;
        while (i < info.m_PageStageList.Count)
        {
            LanternZone_StageItem item = OccupyItem();
            if (item != null)
            {
                // A null item, from a prefab without the component, is skipped, so that stage is
                // not shown.
                item.InitStageInfo(info.m_PageStageList[i], m_Control, param);
            }
            i++;
        }
    }

    /// <summary>
    /// Linear search over every pooled item; returns null when no item has the index.
    /// </summary>
    public LanternZone_StageItem GetCurStageItemByIndex(byte index)
    {
        LanternZone_StageItem result = null;
        int i = 0,length = m_StageList.Count;
        while(i < length)
        {
            LanternZone_StageItem item = m_StageList[i];
            if(item != null)
            {
                if(item.StageIndex == index)
                {
                    result = item;
                    break;
                }
            }
            else
            {
                Debug.LogError("LanternZone_StagePageItem LanternZone_StageItem failed.LanternZone_StageItem can not be null.");
            }
            i++;
        }
        return result;
    }

    public Vector3 GetCurStagePosByIndex(byte index)
    {
        // Returns Vector3.zero when no item matches, which puts a marker at the page origin.
        Vector3 result = Vector3.zero;
        int i = 0, length = m_StageList.Count;
        while (i < length)
        {
            LanternZone_StageItem item = m_StageList[i];
            if (item != null)
            {
                if (item.StageIndex == index)
                {
                    result = item.transform.localPosition;
                    break;
                }
            }
            else
            {
                Debug.LogError("LanternZone_StagePageItem GetCurStagePosByIndex failed.LanternZone_StageItem can not be null.");
            }
            i++;
        }
        return result;
    }

    private void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }

    private void HideAllItem()
    {
        // Starts at mOccupyCount, so only the items past those in use are hidden.
        for (int i = mOccupyCount; i < m_StageList.Count; ++i)
        {
            m_StageList[i].gameObject.SetActive(false);
        }
    }

    private LanternZone_StageItem OccupyItem()
    {
        LanternZone_StageItem item = null;

        // Reuses the next pooled item while any remain.
        if (mOccupyCount < m_StageList.Count)
        {
            item = m_StageList[mOccupyCount];
            item.gameObject.SetActive(true);
            ++mOccupyCount;
        }
        else
        {
            // Grows the pool with a new instance added to the grid; an instance without the
            // component is destroyed and null is returned.
            GameObject obj = (GameObject)Instantiate(m_Prefab, m_Prefab.transform.position, m_Prefab.transform.rotation);
            if (obj != null)
            {
                item = obj.GetComponent<LanternZone_StageItem>();

                if (item != null)
                {
                    m_Grid.AddItemToGrid(obj);
                    m_StageList.Add(item);
                    ++mOccupyCount;

                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    Destroy(obj);
                }
            }
        }

        return item;
    }
}
