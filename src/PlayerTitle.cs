/*
 * Drives the floating title over a player or NPC: name label, VIP icon, dance group name with
 * position sprite and badge effect, a row of medal icons, a wedding ring model, a seven-colour
 * blessing display and floating experience text. Vertical layout flows from RefreshPos_Area. It
 * sets the name row's height above the dance group row, or to zero when there is none, and the
 * ring and medal row follow that height. Horizontal spots for the VIP icon and ring come from the
 * printed width of the name, so they are refreshed after the name text changes. Effects and
 * prefabs load through coroutines and are released by name. Medal icons are pooled and reused
 * through a cursor.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.GeneEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTitle : MonoBehaviour
{
    [SerializeField]
    private Color32 m_NpcColor;
    
    //danceGroup
    [SerializeField]
    private GameObject m_goDanceGroupArea;
    [SerializeField]
    private UILabel m_DanceGroup;
    [SerializeField]
    private GameObject m_DanceGroupPosGo;
    [SerializeField]
    private UISprite m_DanceGroupPos;
    [SerializeField]
    private UISprite m_danceGroupTuanhuiBadgeSP;
    [SerializeField]
    private GameObject m_danceGroupTuanhui;
    [SerializeField]
    private Transform m_danceGroupTuanhuiEffectTF;
    //medalicon
    [SerializeField]
    private MedalGlodIcon m_preMedalIcon;
    [SerializeField]
    private UISimpleGrid m_medalGrid;
    //roleName
    [SerializeField]
    private GameObject m_goRoleNameArea;
    [SerializeField]
    private UILabel m_NameLabel;
    [SerializeField]
    private GameObject m_goVIPIcon;
    [SerializeField]
    private UISprite m_spriteVIP;
    [SerializeField]
    private HUDText m_HUDText;
    //WeddingRing
    [SerializeField]
    private GameObject m_RingParent;
    [SerializeField]
    private Transform m_RingTransform;
    [SerializeField]
    private Transform m_SevenColorArea;

    /// <summary>
    /// Instantiated ring model, or null when no ring is shown; its position is recomputed from the
    /// name width.
    /// </summary>
    private GameObject m_ringObj;

    [HideInInspector]
    public NewPlayer m_OwnPlayer;
    /// <summary>
    /// Created on the first RepleaceEffect and reused afterwards; holds the badge effect instance
    /// and its loaded name.
    /// </summary>
    private EffectElemTuanhui m_effectBase;

    private ushort m_nBadgeId;
    private ushort m_nEffect;

    private PlayerTitleSevenColor m_SevenColor;
    /// <summary>
    /// Set as soon as LoadSevenColor starts. The prefab is therefore loaded once, until
    /// ShowSevenColor finds no completed colour and resets it.
    /// </summary>
    private bool m_HasShowSevenColorEffect;

    /// <summary>
    /// Non-empty while a ring effect is held from the loader; UnLoadWeddingRing only acts when this
    /// is set.
    /// </summary>
    private string m_ringEffectName = string.Empty;

    private string m_SevenColorPrefabRes = "pr_sevencolor";

    /// <summary>
    /// Base position captured in Awake. RefreshPos_VIPIcon offsets from this value rather than from
    /// the current position, so repeated calls do not accumulate.
    /// </summary>
    private Vector3 m_VIPIconInitPos = Vector3.zero;

    private List<MedalGlodIcon> m_ListMedalItem = new List<MedalGlodIcon>();
    /// <summary>
    /// Pool cursor: entries before this index have been handed out in the current fill pass.
    /// </summary>
    private int m_nMedalUsePos = 0;

    void Awake()
    {
        m_VIPIconInitPos = m_goVIPIcon.transform.localPosition;
    }

    void Start()
    {
        //设置字体
        m_NameLabel.font = GlobalValue.s_UIFont;
        m_DanceGroup.font = GlobalValue.s_UIFont;
        m_HUDText.font = GlobalValue.s_UIFont;
    }

    //开玩家名
    public void SetPlayerName(string name, bool bMain)
    {
        //设置字体
        m_NameLabel.font = GlobalValue.s_UIFont;

        m_NameLabel.text = name;
        // The dance group label copies this colour in SetDanceGroup, so setting the name first
        // keeps the two matching.
        if (bMain)
        {
            m_NameLabel.color = Color.yellow;
        }
        else
        {
            m_NameLabel.color = Color.white;
        }
        // Both positions depend on the printed name width, so they must follow the text change.
        RefreshPos_VIPIcon();
        RefreshPos_WeddingRing();
    }

    public void SetNpcName(string name)
    {
        // Unlike SetPlayerName, this does not reposition the VIP icon or ring.
        m_NameLabel.text = name;
        m_NameLabel.color = m_NpcColor;
    }

    #region danceGroup

    /// <summary>
    /// 舞团
    /// </summary>
    public void SetDanceGroup(string danceGroup, byte posLev, byte badgeid = 0, byte effectId = 0)
    {
        if (!string.IsNullOrEmpty(danceGroup))
        {
            //设置字体
            m_DanceGroup.font = GlobalValue.s_UIFont;
            m_DanceGroup.text = danceGroup;
            m_DanceGroup.color = m_NameLabel.color;

            ChangeDanceGroupPos(posLev);

            // Printed size times label scale gives the shown width. For example, width 4 at scale
            // 0.1 is 0.4, so the position sprite goes to label x + 0.2 and the badge to label x -
            // 0.2, one at each end of the centred label.
            Vector2 groupSize = m_DanceGroup.font.CalculatePrintedSize(m_DanceGroup.text, m_DanceGroup.supportEncoding, m_DanceGroup.symbolStyle);
            //计算舞团的坐标
            Vector3 temPos = Vector3.zero;
            temPos.x = m_DanceGroup.transform.localPosition.x
                        + groupSize.x * m_DanceGroup.cachedTransform.localScale.x / 2;
            //计算团徽的坐标
            Vector3 tempos1 = Vector3.zero;
            tempos1.x = m_DanceGroup.transform.localPosition.x
                        - groupSize.x * m_DanceGroup.cachedTransform.localScale.x / 2;

            m_DanceGroupPosGo.transform.localPosition = temPos;

            m_danceGroupTuanhui.transform.localPosition = tempos1;

            // The area is shown and the name row lifted before the badge is applied, because the
            // badge step acts only while the badge object is active.
            RefreshPos_Area(true);
            //团徽
            ChangeDanceGroupTuanhuiBadgeAndEffect(badgeid, effectId);
        }
        else
        {
            // An empty name hides the area, drops the name row to height 0 and unloads the badge
            // effect.
            RefreshPos_Area(false);
        }
    }

    public void StartCreateMedalIcon(Dictionary<byte, string> dicMedalIcon)
    {
        // Unity stops by name only coroutines started by name, so both calls use the string form;
        // a new call cancels a fill still in progress.
        StopCoroutine("SetMedalIcon");
        StartCoroutine("SetMedalIcon", dicMedalIcon);
    }

    public IEnumerator SetMedalIcon(object dicObj)
    {
        Dictionary<byte, string> dicMedalIcon = (Dictionary<byte, string>)dicObj;
        // Hides and frees every pooled icon, then the loop reuses them from index 0 in order.
        FreeEmptyMedalItemNode(0);
        m_nMedalUsePos = 0;
        int nCount = 0;
        // Icons follow the order of MedalData.ListEquipMedalTypes, not the dictionary's order;
        // keys missing from the dictionary are skipped.
        for (int i = 0; i < MedalData.ListEquipMedalTypes.Count; i++)
        {
            byte nKey = MedalData.ListEquipMedalTypes[i];
            if (dicMedalIcon.ContainsKey(nKey))
            {
                MedalGlodIcon newMedalIcon = GetEmptyItemNode();
                if(newMedalIcon != null)
                {
                    IEnumerator itor = newMedalIcon.InitIcon(dicMedalIcon[nKey]);
                    // Runs InitIcon inline, one frame per step, so icons load one after another
                    // within this coroutine.
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                    GlobalFunc.SetLayer(newMedalIcon.gameObject, GameLayer.Player_Title, true);
                }
                nCount++;
            }
        }
        
        Vector3 gridPos = m_medalGrid.transform.localPosition;
        // Centres the row: 3 icons with CellWidth 0.2 give x = -(2 * 0.2) / 2 = -0.2, which puts
        // the middle icon at 0.
        float x = (-(nCount - 1) * m_medalGrid.CellWidth) / 2 ;
        m_medalGrid.transform.localPosition = new Vector3(x, gridPos.y, gridPos.z);
        RefreshPos_Medal();
    }

    private MedalGlodIcon GetEmptyItemNode()
    {
        MedalGlodIcon returnObj = null;
        // The pool grows only when the cursor reaches its end. A new node is cloned from the
        // template, added to the grid and turned 180 degrees about Y.
        if (m_ListMedalItem.Count <= m_nMedalUsePos)
        {
            GameObject go = Instantiate(m_preMedalIcon.gameObject) as GameObject;
            if (go != null)
            {
                returnObj = go.GetComponent<MedalGlodIcon>();
                m_ListMedalItem.Add(returnObj);
                m_medalGrid.AddItemToGrid(go);
                returnObj.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }
        else
        {
            returnObj = m_ListMedalItem[m_nMedalUsePos];
        }
        if(returnObj != null)
        {
            returnObj.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError("PlayerTitle GetEmptyItemNode, returnObj can not be null.");
        }
        // The cursor advances even when no node was obtained.
        m_nMedalUsePos++;
        return returnObj;
    }

    public void FreeEmptyMedalItemNode(int nPos)
    {
        // The cursor resets to 0 whatever nPos is. Nodes from nPos onward are freed and hidden,
        // and an nPos past the end only resets the cursor.
        m_nMedalUsePos = 0;
        if (nPos >= m_ListMedalItem.Count)
        {
            return;
        }
        for (int i = nPos; i < m_ListMedalItem.Count; i++)
        {
            m_ListMedalItem[i].FreeResources();
            m_ListMedalItem[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置团位
    /// </summary>
    /// <param name="position"></param>
    public void ChangeDanceGroupPos(byte position)
    {
        // Shows sprite "wt_" plus the position for values up to 4; larger values, or an empty
        // group name, hide it.
        if (position >= 0 && position <= 4 && !string.IsNullOrEmpty(m_DanceGroup.text))
        {
            m_DanceGroupPosGo.SetActive(true);
            m_DanceGroupPos.spriteName = "wt_" + position.ToString();
            Vector3 localScale = GlobalFunc.SpriteScale(m_DanceGroupPos.atlas, m_DanceGroupPos.spriteName);
            m_DanceGroupPos.transform.localScale = localScale;
        }
        else
        {
            m_DanceGroupPosGo.SetActive(false);
        }
    }

    /// <summary>
    /// 设置团徽设置
    /// </summary>
    /// <param name="nBadge"></param>
    /// <param name="nEffect"></param>
    public void ChangeDanceGroupTuanhuiBadgeAndEffect(ushort nBadge, ushort nEffect)
    {
        // While the badge object is inactive, neither id is stored and nothing changes.
        if (m_danceGroupTuanhui.activeSelf)
        {
            m_nBadgeId = nBadge;
            // Badge id 0 leaves the sprite as it was, but the effect is still replaced below.
            if (m_nBadgeId > 0 && m_danceGroupTuanhuiBadgeSP != null && m_danceGroupTuanhuiBadgeSP.atlas != null)
            {
                m_danceGroupTuanhuiBadgeSP.spriteName = "tuan_" + nBadge.ToString();

                Vector3 localScale = GlobalFunc.SpriteScale(m_danceGroupTuanhuiBadgeSP.atlas, m_danceGroupTuanhuiBadgeSP.spriteName);

                UIAtlas.Sprite tempSprite = m_danceGroupTuanhuiBadgeSP.atlas.GetSprite(m_danceGroupTuanhuiBadgeSP.spriteName);
                float padding = 0;
                if(tempSprite != null)
                {
                    // Padding and scale shrink by the same 0.65. With localScale.x 40 and
                    // paddingRight 0.1, padding is 2.6 and the scale becomes 26, so the effect
                    // sits at x = -(13 + 2.6) = -15.6.
                    padding = tempSprite.paddingRight * localScale.x;
                    padding *= 0.65f;
                }
                localScale *= 0.65f;
                m_danceGroupTuanhuiBadgeSP.transform.localScale = localScale;

                Vector3 pos = m_danceGroupTuanhuiEffectTF.localPosition;
                pos.x = - (m_danceGroupTuanhuiBadgeSP.transform.localScale.x / 2.0f + padding);
                m_danceGroupTuanhuiEffectTF.localPosition = pos;
            }
            m_nEffect = nEffect;
            // Called on every badge change; LoadEffectPartAsyn decides whether a new load is
            // needed.
            RepleaceEffect();
        }
    }

    public void RemoveDanceGroup()
    {
        RefreshPos_Area(false);
    }


    #endregion

    #region WeddingRing
    /// <summary>
    /// 为婚礼人物显示身份
    /// </summary>
    /// <param name="type"></param>
    public void SetWeddingPlayerType(byte type, string name)
    {
        string nowName = string.Empty;

        // Types 1 to 5 prefix the name with the tip text "CoupleType_n" and a space; other values
        // show the bare name. The colour is left unchanged.
        if (type > 0 && type < 6)
        {
            nowName = SystemTips.GetTipsContent("CoupleType_" + type.ToString()) + " " + name;
        }
        else
        {
            nowName = name;
        }

        m_NameLabel.text = nowName;

        RefreshPos_VIPIcon();

        RefreshPos_WeddingRing();
    }

    #endregion

    #region 外观刷新

    private void RefreshPos_Area(bool bShowDanceGroup)
    {
        float fMaxHeight = 0;
        if(bShowDanceGroup)
        {
            m_goDanceGroupArea.SetActive(true);
            // Height sits just above the dance group label. With label y 0.1 and scale y 0.12 it
            // is 0.1 + 0.12 + 0.05 = 0.27.
            fMaxHeight = m_DanceGroup.transform.localPosition.y + m_DanceGroup.transform.localScale.y + 0.05f;
        }
        else
        {
            m_goDanceGroupArea.SetActive(false);
            if (m_OwnPlayer != null)
            {
                //舞团更新时，移除舞团特效
                UnloadEffectSync(m_effectBase);
            }
        }

        // The name row, the ring (y only) and, through RefreshPos_Medal, the medal row all take
        // their height from fMaxHeight.
        Vector3 roleNameAreaPos = m_goRoleNameArea.transform.localPosition;
        roleNameAreaPos.y = fMaxHeight;
        m_goRoleNameArea.transform.localPosition = roleNameAreaPos;

        if(m_ringObj != null)
        {
            Vector3 ringPos = m_ringObj.transform.localPosition;
            ringPos.y = fMaxHeight;
            m_ringObj.transform.localPosition = ringPos;
        }

        RefreshPos_Medal();
    }

    private void RefreshPos_VIPIcon()
    {
        if(m_NameLabel.font != null)
        {
            Vector3 vipIconPos = m_VIPIconInitPos;
            Vector2 nameSize = m_NameLabel.font.CalculatePrintedSize(m_NameLabel.text, m_NameLabel.supportEncoding, m_NameLabel.symbolStyle);
            // The icon moves right of its initial spot by half the printed name width, which
            // places it at the name's right end.
            vipIconPos.x += nameSize.x * m_NameLabel.cachedTransform.localScale.x /2.0f;
            m_goVIPIcon.transform.localPosition = vipIconPos;
        }
    }

    private void RefreshPos_WeddingRing()
    {
        if(m_NameLabel.font != null && m_ringObj != null)
        {
            float ringWidth = GlobalFunc.GetMeshFilterWidth(m_ringObj.GetComponent<MeshFilter>());
            Vector3 ringPos = Vector3.zero;
            ringPos.y = m_goRoleNameArea.transform.localPosition.y;
            Vector2 nameSize = m_NameLabel.font.CalculatePrintedSize(m_NameLabel.text, m_NameLabel.supportEncoding, m_NameLabel.symbolStyle);
            // The ring sits left of the name. With a name 0.6 wide and a ring 0.1 wide, x = -(0.3
            // + 0.05 + 0.03) = -0.38.
            ringPos.x -= nameSize.x * m_NameLabel.cachedTransform.localScale.x /2.0f + ringWidth/2.0f + 0.03f;
            m_ringObj.transform.localPosition = ringPos;
        }
    }

    private void RefreshPos_Medal()
    {
        Vector3 gridPos = m_medalGrid.transform.localPosition;
        // The medal row stays 0.16 above the name row.
        gridPos.y = m_goRoleNameArea.transform.localPosition.y + 0.16f;
        m_medalGrid.transform.localPosition = gridPos;
    }

    #endregion

    /// <summary>
    /// 开启或关闭勋章，dance场景可用, isEnable为false则关闭
    /// </summary>
    public void EnableMedalIcons(bool isEnable)
    {
        if(m_medalGrid != null)
        {
            // Only toggles visibility; the loaded icons are kept.
            m_medalGrid.gameObject.SetActive(isEnable);
        }
        else
        {
            Debug.LogError("PlayerTitle EnableMedalIcons,m_medalGrid can not be null.");
        }
    }

    public void SetVIPIcon(bool bValid, ushort nLevel)
    {
        // Hiding leaves the sprite as it was.
        m_goVIPIcon.SetActive(bValid);
        if (bValid)
        {
            m_spriteVIP.spriteName = VIPData.GetVIPSpriteName(bValid, nLevel);
            Vector3 localScale = GlobalFunc.SpriteScale(m_spriteVIP.atlas, m_spriteVIP.spriteName);
            m_spriteVIP.transform.localScale = localScale;
        }
    }

    #region 加经验

    public void AddExpEffect(int exp)
    {
        if(m_HUDText != null)
        {
            // For example, exp 25 shows "+25exp" in green.
            string text = "+" + exp + "exp";

            // The text starts one label-height above the name row.
            float height = m_goRoleNameArea.transform.localPosition.y + m_NameLabel.transform.localScale.y;
            Vector3 vec = m_HUDText.transform.localPosition;
            vec.y = height;
            m_HUDText.transform.localPosition = vec;
            m_HUDText.Add(text, Color.green, 0f);
        }
    }

    #endregion

    #region 特效

    /// <summary>
    /// 更换特效
    /// </summary>
    private void RepleaceEffect()
    {
        if (m_OwnPlayer != null)
        {
            // tf and Pos are refreshed on every call; the load runs without the loading overlay.
            if (m_effectBase == null)
            {
                m_effectBase = new EffectElemTuanhui();
            }
            m_effectBase.tf = m_danceGroupTuanhuiEffectTF;
            m_effectBase.Pos = m_effectBase.tf.position;
            StartCoroutine(LoadEffectPartAsyn(m_effectBase, m_nEffect, false));

        }
    }

    /// <summary>
    /// 异步加载并替换团徽特效
    /// </summary>
    public IEnumerator LoadEffectPartAsyn(EffectBase effectBase, ushort nEffectId, bool bShowLoading)
    {
        if (bShowLoading)
        {
            LoadingControl.ShowLoading(true);
        }
        
        // UnloadEffectSync clears EffectName only when an instance existed. A never-instantiated
        // name therefore stays, and a request for that same id skips the load below.
        UnloadEffectSync(effectBase);

        //初始化团徽特效参数
        CTuanhuiEffectInfo effectInfo = EffectInfoMgr.GetTuanhuiEffectInfoById(nEffectId);
        // An id with no effect info leaves the badge without an effect.
        if (effectInfo != null && !effectBase.EffectName.Equals(effectInfo.m_name))
        {
            effectBase.EffectName = effectInfo.m_name;

            IEnumerator itor = _LoadEffectAsync(effectBase);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        if (bShowLoading)
        {
            LoadingControl.ShowLoading(false);
        }
    }


    /// <summary>
    /// Casts effectBase to EffectElemTuanhui to find the parent transform, so any other EffectBase
    /// type throws InvalidCastException here.
    /// </summary>
    private IEnumerator _LoadEffectAsync(EffectBase effectBase)
    {
        if (!string.IsNullOrEmpty(effectBase.EffectName))
        {
            //异步加载
            IEnumerator itor = EffectLoader.LoadEffectAsync(effectBase.EffectName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            GameObject effectAsset = EffectLoader.GetEffectSource(effectBase.EffectName);
            if (effectAsset != null)
            {
                effectBase.EffectMain = Instantiate(effectAsset) as GameObject;
                effectBase.EffectMain.transform.parent = ((EffectElemTuanhui)effectBase).tf;
                effectBase.EffectMain.transform.localPosition = Vector3.zero;
                effectBase.EffectMain.transform.localScale = Vector3.one;

                GlobalFunc.SetLayer(effectBase.EffectMain, GameLayer.Player_Title, true);
            }
        }
    }

    /// <summary>
    /// 销毁效果部件
    /// </summary>
    public void UnloadEffectSync(EffectBase effectBase)
    {
        // Destroys the instance, releases the loader entry by name and clears the name. With no
        // instance, nothing is released and the name is kept.
        if (effectBase != null && !string.IsNullOrEmpty(effectBase.EffectName))
        {
            GameObject go = effectBase.EffectMain;
            if (go != null)
            {
                effectBase.EffectMain = null;
                Destroy(go);
                EffectLoader.ReleaseEffect(effectBase.EffectName);
                effectBase.EffectName = string.Empty;
            }
        }
    }

    #endregion

    public void UnloadPlayerTitleEffect()
    {
        // Tears down the ring, the badge effect and the medal icons.
        UnLoadWeddingRing();
        UnLoadTuanhui();
        UnloadMedal();
    }

    private void UnLoadTuanhui()
    {
        UnloadEffectSync(m_effectBase);
    }

    private void UnloadMedal()
    {
        // Frees and hides each icon first, then destroys its game object.
        FreeEmptyMedalItemNode(0);
        for(int i = 0; i < m_ListMedalItem.Count; i++)
        {
            Object.DestroyObject(m_ListMedalItem[i].gameObject);
        }
    }

    #region 婚戒 显示

    private void UnLoadWeddingRing()
    {
        if(!string.IsNullOrEmpty(m_ringEffectName))
        {
            if(m_ringObj != null)
            {
                m_ringObj.transform.parent = null; //解除父子关系，以免下一帧destroy时物体移动
                GameObject go = m_ringObj;
                m_ringObj = null;
                Destroy(go);
            }
            // The name is released even if loading never produced a ring instance.
            EffectLoader.ReleaseEffect(m_ringEffectName);
            m_RingParent.SetActive(false);
            m_ringEffectName = string.Empty;
        }
    }


    public IEnumerator LoadWeddingRingAsync(uint weddingRingID)
    {
        // Id 0 only unloads. Any other id replaces the current ring, and if no effect info is
        // found the parent stays active but empty.
        if (weddingRingID <= 0)
        {
            UnLoadWeddingRing();
        }
        else
        {
            UnLoadWeddingRing();
            m_RingParent.SetActive(true);
            CWeddingRingEffectInfo effectInfo = EffectInfoMgr.GetWeddingRingEffectInfoByItemId(weddingRingID);
            if (effectInfo != null)
            {
                m_ringEffectName = effectInfo.m_RingEffectName;

                IEnumerator itor = EffectLoader.LoadEffectAsync(m_ringEffectName);
                while (itor.MoveNext())
                {
                    yield return null;
                }

                GameObject effectAsset = EffectLoader.GetEffectSource(m_ringEffectName);
                if (effectAsset != null)
                {
                    m_ringObj = Instantiate(effectAsset) as GameObject;
                    m_ringObj.transform.parent = m_RingTransform;
                    // Positioned after parenting, using the current name width.
                    RefreshPos_WeddingRing();

                    GlobalFunc.SetLayer(m_ringObj, GameLayer.Player_Title, true);
                }
            }
        }
    }

    #endregion

    #region 七彩祝福效果
    public void ShowSevenColor(uint suitID)
    {
        // Seven progress slots; slot i holds the colour type with value i + 1.
        ushort[] process = new ushort[7];

        if(m_OwnPlayer.RoleItem != null)
        {
            global::PrideLor.Client.Network.Player.ClothEffectSevenColorProgress data = m_OwnPlayer.RoleItem.GetClothEffectSevenColorProgress(suitID);
            bool hasEffect = false;
            if(data != null)
            {
                for (int i = 0; i < process.Length; i++)
                {
                    process[i] = data.GetProgress((global::PrideLor.Client.Common.ClothEffectSevenColorType)(i + 1));
                    // The effect is shown if any colour has reached exactly 100.
                    if (process[i] == 100)
                    {
                        hasEffect = true;
                    }
                }
            }

            if (hasEffect)
            {
                // Started by name so the else branch can cancel it; repeat calls run Show again,
                // but the prefab loads only once because of the flag.
                StartCoroutine("LoadSevenColor", process);
            }
            else
            {
                // With no completed colour, a pending load is cancelled, the instance destroyed
                // and the prefab released. The flag is reset so the next completion loads it
                // again.
                StopCoroutine("LoadSevenColor");
                if(null != m_SevenColor)
                {
                    Destroy(m_SevenColor.gameObject);
                    m_SevenColor = null;
                    UIPrefabLoader.ReleasePrefab(m_SevenColorPrefabRes);
                }

                m_HasShowSevenColorEffect = false;
            }
        }
    }

    private IEnumerator LoadSevenColor(object obj)
    {
        ushort[] process = obj as ushort[];
        if (!m_HasShowSevenColorEffect)
        {
            // Set before waiting, so a second call arriving during the load skips loading and only
            // shows if an instance exists.
            m_HasShowSevenColorEffect = true;
            if (null == m_SevenColor)
            {
                IEnumerator itor = UIPrefabLoader.LoadPrefabAsync(m_SevenColorPrefabRes);
                while (itor.MoveNext())
                {
                    yield return null;
                }

                UnityEngine.Object o = UIPrefabLoader.GetPrefab(m_SevenColorPrefabRes);
                if (o != null)
                {
                    GameObject sevenColor = Instantiate(o) as GameObject;
                    sevenColor.transform.parent = m_SevenColorArea;
                    sevenColor.transform.localScale = Vector3.one;
                    sevenColor.transform.localPosition = Vector3.zero;
                    m_SevenColor = sevenColor.GetComponent<PlayerTitleSevenColor>();
                }
            }
        }

        if(null != m_SevenColor)
        {
            // Show runs with the latest progress on every call, including after the load is done.
            m_SevenColor.Show(process);
        }
    }

    public void SetSevenColor(bool show)
    {
        // Only hides or shows the area; the seven-colour instance is kept.
        m_SevenColorArea.gameObject.SetActive(show);
    }

    #endregion
}
