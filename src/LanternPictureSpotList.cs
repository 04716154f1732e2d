/*
 * Keeps a pool of spot items, one per picture, grown from a prefab into the grid and reused on
 * later inits. InitPicSpotList resets the occupy count and hides the whole pool. It then takes
 * items back in pool order and gives them indices from the highest down. CheckSpot then checks the
 * spot whose index matches the shown picture. Each item's checkbox is reset outside the radio
 * group and then rooted at this list's transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanternPictureSpotList : MonoBehaviour 
{
    [SerializeField]                            private     UISimpleGrid                            m_SimpleGrid;
    [SerializeField]                            private     GameObject                              m_GoSpotPrebfab;
    
    /// <summary>
    /// Number of pool items handed out since the last recycle; items at or past it are hidden.
    /// </summary>
    private             int                                         m_nOccupyCount      =   0;
    
    private             List<LanternPictureSpotItem>                m_ListSpots         =   new List<LanternPictureSpotItem>();
    
    public void InitPicSpotList(int spotCount)
    {
        RecycleOccupySpot();
        // Runs after the count is reset to 0, so every pooled item is hidden before the needed
        // ones are reactivated.
        HideSpot();
        // Counts down, so with 3 spots the first pooled item gets index 2 and the third gets index
        // 0.
        for(int i = spotCount-1; i >= 0; i--)
        {
            LanternPictureSpotItem item = OccupySpotItem();
            if(item != null)
            {
                item.SetPicSpotIndex(i);
            }
        }
    }
    
    public void CheckSpot(int index)
    {
        int tempCount = m_ListSpots.Count;
        for (int i = 0; i < tempCount; i++)
        {
            LanternPictureSpotItem item = m_ListSpots[i];
            if (item != null)
            {
                if(index == item.PicSpotIndex)
                {
                    item.PicSpotRadio.CheckedInstantly = true;
                    // Stops at the first match, so a hidden pooled item keeping an index from an
                    // earlier, longer list is reached only if no active item matches.
                    break;
                }
            }
            else
            {
                Debug.LogError("LanternPictureSpotList CheckSpot failed.LanternPictureSpotItem can not be null");
            }
        }
    }
    
    private void HideSpot()
    {
        int tempCount = m_ListSpots.Count;
        for (int i = m_nOccupyCount; i < tempCount; i++)
        {
            m_ListSpots[i].gameObject.SetActive(false);
        }
    }
    
    private void RecycleOccupySpot()
    {
        m_nOccupyCount = 0;
    }
    
    private LanternPictureSpotItem OccupySpotItem()
    {
        LanternPictureSpotItem spotItem = null;
        
        if (m_nOccupyCount < m_ListSpots.Count)
        {
            spotItem = m_ListSpots[m_nOccupyCount];
            spotItem.gameObject.SetActive(true);
            // The root is cleared while unchecking and then set to this list's transform, so the
            // reset happens outside the group and the item joins it afterwards.
            spotItem.PicSpotRadio.radioButtonRoot = null;
            spotItem.PicSpotRadio.CheckedInstantly = false;
            spotItem.PicSpotRadio.radioButtonRoot = transform;
            m_nOccupyCount += 1;
        }
        else
        {
            GameObject goNewSpotItem = (GameObject)Instantiate(m_GoSpotPrebfab, m_GoSpotPrebfab.transform.position, m_GoSpotPrebfab.transform.rotation);
            if(goNewSpotItem != null)
            {
                spotItem = goNewSpotItem.GetComponent<LanternPictureSpotItem>();
                if(spotItem != null)
                {
                    m_SimpleGrid.AddItemToGrid(goNewSpotItem);
                    spotItem.PicSpotRadio.radioButtonRoot = null;
                    spotItem.PicSpotRadio.CheckedInstantly = false;
                    spotItem.PicSpotRadio.radioButtonRoot = transform;
                    spotItem.transform.localRotation = Quaternion.identity;
                    m_ListSpots.Add(spotItem);
                    m_nOccupyCount += 1;
                    GlobalFunc.SetFont(spotItem.gameObject);
                }
                else
                {
                    // An instance without the component is destroyed and null is returned without
                    // counting it, so InitPicSpotList skips that index.
                    Destroy(goNewSpotItem);
                }
                
            }
        }
        
        return spotItem;
    }
    
}
