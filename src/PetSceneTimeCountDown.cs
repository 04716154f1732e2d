/*
 * Shows a time string as a row of grid sprites, one per character. A ':' uses the sprite named
 * "maohao", and any other character uses the sprite named after it. Sprites are cloned from a
 * template on demand, reused across calls and hidden, not destroyed, when unused. InitTimeView
 * must run before SetTimeStr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class PetSceneTimeCountDown : MonoBehaviour
{
    //优化掉 Destroy Instance
    //新建一个对象 挂在UIGrid上面
    UISimpleGrid m_Grid;
    int m_nUsePos = 0;
    List<UISprite> m_listUISprites = new List<UISprite>();
    UISprite m_preUISprite;
    int m_lastCount = 0;

    public void InitTimeView(UISprite preUISprite, UISimpleGrid grid)
    {
        m_preUISprite = preUISprite;
        m_Grid = grid;
    }

    public void SetTimeStr(string strTime)
    {
        // Filling starts again from the first pooled sprite.
        m_nUsePos = 0;

        char[] strNum = strTime.ToCharArray();
        for (int i = 0; i < strNum.Length; i++)
        {
            UISprite sprite = GetUISprite();
            if (strNum[i] == ':')
            {
                sprite.spriteName = "maohao";
            }
            else
            {
                sprite.spriteName = strNum[i].ToString();
            }
            sprite.MakePixelPerfect();
        }

        // Re-centres only when the length changes. Example: 5 characters with CellWidth 20 give an
        // offset of 80, so the grid moves to x = -40.
        if (m_lastCount != strNum.Length)
        {
            float fOff = m_Grid.CellWidth * (strNum.Length - 1);
            m_Grid.transform.localPosition = new Vector3(-fOff / 2f, 0f, 0f);
        }
        m_lastCount = strNum.Length;

        // Hides sprites past the current length and resets the fill position.
        FreeEmptyItemNode(m_lastCount);
    }

    /// <summary>
    /// Returns the next pooled sprite, cloning the template into the grid when the pool is used up.
    /// </summary>
    UISprite GetUISprite()
    {
        UISprite uiSprite = null;
        if (m_listUISprites.Count <= m_nUsePos)
        {
            GameObject newObj = (GameObject)Instantiate(m_preUISprite.gameObject);
            newObj.name = m_nUsePos.ToString();
            m_Grid.AddItemToGrid(newObj);

            newObj.transform.localEulerAngles = Vector3.zero;

            uiSprite = newObj.GetComponent<UISprite>();
            m_listUISprites.Add(uiSprite);
        }
        else
        {
            uiSprite = m_listUISprites[m_nUsePos];
        }

        uiSprite.gameObject.SetActive(true);
        m_nUsePos++;

        return uiSprite;
    }

    public void FreeEmptyItemNode(int nPos)
    {
        m_nUsePos = 0;

        if (nPos >= m_listUISprites.Count)
        {
            return;
        }

        for (int i = nPos; i < m_listUISprites.Count; i++)
        {
            m_listUISprites[i].gameObject.SetActive(false);
        }
    }
}
