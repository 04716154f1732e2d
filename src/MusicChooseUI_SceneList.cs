/*
 * Builds the scene picker's item list at Start, skipping scenes without m_bIsFresher when the
 * package type is New. It records the first and last scene IDs so CheckScene can choose which
 * arrows to show. MoveToScene scrolls the draggable panel so a chosen scene lines up with the dock
 * point. A SelectScene call made before Start is stored and applied when Start runs; calls after
 * Start move the list at once. mDockSceneID remembers the docked scene so repeat moves to it are
 * skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Scene;
using PrideLor.Client.Data.Tips;

/// <summary>
/// 音乐房间，选歌界面，场景部分的功能实现
/// </summary>
public class MusicChooseUI_SceneList : MonoBehaviour
{
    #region 私有变量

    [SerializeField]
    private UIDraggablePanel m_ParentPanel;             // 面板拖曳Panel
    [SerializeField]
    private UISimpleGrid m_Grid;                        // 格子控制
    [SerializeField]
    private Transform m_Dock;                           // 停靠位置

    [SerializeField]
    private GameObject m_ElemPreb;                      // 场景Item预设体
    [SerializeField]
    private UISprite m_LeftArrow;                       // 左箭头
    [SerializeField]
    private UISprite m_RightArrow;                      // 右箭头
    [SerializeField]
    private GameObject m_BothArrow;                     // 左右箭头 - 为了处理突出框的变化

    /// <summary>
    /// Set at the beginning of Start. Before that, SelectScene only records the wanted scene.
    /// </summary>
    private bool mStart;                                // Start状态
    /// <summary>
    /// True once SelectScene has run before Start. It stops Start from replacing mStartSceneID with
    /// the first listed scene.
    /// </summary>
    private bool mIgnore;                               // 初始化忽略
    private int mStartSceneID;                          // 初始场景
    /// <summary>
    /// Scene currently lined up with m_Dock. MoveToScene does nothing for this ID.
    /// </summary>
    private int mDockSceneID;                           // 对齐场景
    private int mFirstScene;                            // 拖拽的第一个场景
    private int mLastScene;                             // 拖拽的最后一个场景

    #endregion

    #region 私有函数

    // 设置场景索引
    void SetScene()
    {
        // Reads the grid's first and last items. An empty grid, a null entry or an item without
        // MusicChooseUI_SceneItem leaves the previous IDs in place.
        List<GameObject> items = m_Grid.GridItems;
        if (items.Count > 0)
        {
            int index = 0;
            // 第一个
            if (items[index] != null)
            {
                MusicChooseUI_SceneItem item = items[index].GetComponent<MusicChooseUI_SceneItem>();
                if(item != null)
                {
                    mFirstScene = item.SceneID;
                }
            }

            // 最后一个
            index = items.Count - 1;
            if(items[index] != null)
            {
                MusicChooseUI_SceneItem item = items[index].GetComponent<MusicChooseUI_SceneItem>();
                if(item != null)
                {
                    mLastScene = item.SceneID;
                }
            }
        }
    }

    // 场景切换 - 箭头变化
    public void CheckScene(int sceneid)
    {
        // The first-scene test comes first, so with a single scene (first equal to last) only the
        // right arrow is shown. Middle scenes show the combined arrow object instead of either
        // single arrow.
        if (sceneid == mFirstScene)
        {
            m_BothArrow.SetActive(false);
            m_LeftArrow.gameObject.SetActive(false);
            m_RightArrow.gameObject.SetActive(true);
        }
        else if (sceneid == mLastScene)
        {
            m_BothArrow.SetActive(false);
            m_LeftArrow.gameObject.SetActive(true);
            m_RightArrow.gameObject.SetActive(false);
        }
        else
        {
            m_BothArrow.SetActive(true);
            m_LeftArrow.gameObject.SetActive(false);
            m_RightArrow.gameObject.SetActive(false);
        }
    }

    // 清除对齐场景记录
    public void RevertSceneList()
    {
        // Reset to 0 so the next MoveToScene to the previously docked scene actually scrolls, for
        // any ID other than 0.
        mDockSceneID = 0;
    }

    // 创建场景列表
    void Start()
    {
        mStart = true;
        if (m_ElemPreb != null && m_Grid != null)
        {
            bool first = true;
            // Items are added in the enumeration order of the table returned here.
            XQHashtable sceneList = PrideLor.Client.Data.StaticData.SceneDataMgr.GetAllScene();

            CSceneInfo sceneInfo = null;
            foreach (DictionaryEntry ro in sceneList)
            {
                sceneInfo = (CSceneInfo)ro.Value;
                // 如果是体验版
                if(sceneInfo != null && !sceneInfo.m_bIsFresher && GlobalValue.s_PackageType == Package_Type.New)
                {
                    continue;
                }
                // Each item is spawned at the prefab's own position and rotation.
                GameObject oriElem = (GameObject)Instantiate(m_ElemPreb, m_ElemPreb.transform.position, m_ElemPreb.transform.rotation);
                if (oriElem != null)
                {
                    MusicChooseUI_SceneItem sceneItem = oriElem.GetComponent<MusicChooseUI_SceneItem>();
                    if (sceneItem != null)
                    {
                        m_Grid.AddItemToGrid(oriElem);
                        sceneItem.InitScene(sceneInfo);
                        // The first added item is treated as docked without any movement, so
                        // moving to it later is a no-op until RevertSceneList runs.
                        if (first)
                        {
                            first = false;
                            mDockSceneID = sceneItem.SceneID;
                            if (!mIgnore)
                            {
                                mStartSceneID = mDockSceneID;
                            }
                        }

                        GlobalFunc.SetFont(sceneItem.gameObject);
                    }
                    else
                    {
                        // Instances lacking the item component are destroyed, so they never reach
                        // the grid.
                        Destroy(oriElem);
                    }
                }
            }

            SetScene();
            // Runs after SetScene, once every item has been added.
            MoveToScene(mStartSceneID);
        }
    }

    // 移动到某个场景
    void MoveToScene(int sceneID)
    {
        if(mDockSceneID != sceneID)
        {
            // Searches this object's direct children, not m_Grid.GridItems. Items must therefore
            // be parented under this transform to be found.
            foreach (Transform child in transform)
            {
                MusicChooseUI_SceneItem go = child.GetComponent<MusicChooseUI_SceneItem>();
                if (go != null && go.SceneID == sceneID)
                {
                    // Both points are converted into the panel's local space, so their difference
                    // is the panel offset that brings the child onto the dock. For example, a
                    // child at x=300 and a dock at x=0 give a move of -300.
                    Vector3 childLocalPos = m_ParentPanel.transform.InverseTransformPoint(child.position);
                    Vector3 destLocalPos = m_ParentPanel.transform.InverseTransformPoint(m_Dock.position);
                    Vector3 relativeMove = destLocalPos - childLocalPos;
                    m_ParentPanel.MoveRelative(relativeMove, false);
                    // Pulls the content back inside the panel's bounds, so scenes near either end
                    // may stop short of the dock.
                    m_ParentPanel.RestrictWithinBounds(true);

                    // Updated only when a matching child is found. An unknown ID leaves both the
                    // panel and the record unchanged.
                    mDockSceneID = sceneID;
                    break;
                }
            }
        }
    }

    #endregion

    #region 公共函数

    // 拖拽选择场景
    public void SelectScene(int sceneID)
    {
        if (mStart)
        {
            MoveToScene(sceneID);
        }
        else
        {
            mIgnore = true;
            mStartSceneID = sceneID;
        }
    }

    void OnDisable()
    {
        // Removes any SpringPanel component left on the panel's object when this list is disabled.
        SpringPanel spring = m_ParentPanel.gameObject.GetComponent<SpringPanel>();
        if (spring != null)
        {
            Destroy(spring);
        }
    }

    #endregion
}
