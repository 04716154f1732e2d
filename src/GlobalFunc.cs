/*
 * Static helpers used across the client. Some format text from the item table and localized tips,
 * such as item names with a count or a duration. Others walk Unity transform hierarchies to change
 * fonts, layers or camera clear flags, or to undo ancestor scaling; others convert gene color
 * codes, epoch seconds, angles and mesh extents. The rest forward platform work (storage paths,
 * package info, feedback, voice, toasts, user info) to the platform logic classes, taking account
 * data from ThirdData. GlobalValue's lazy properties call GetAppDir, GetStorageDir,
 * GetStorageRootDir, GetPackageSize and IsNewPackage here, some during its static initialization.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using PrideLor.Client.Data;
using PrideLor.Client.Common;
using PrideLor.Client.Network;

using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;

using PrideLor.Client.Network.Friend;

/// <summary>
/// 全局功能库
/// </summary>
public partial class GlobalFunc
{
    /// <summary>
    /// Returns an empty string for an id missing from the item table, and the bare name when count
    /// and matune are both 0. Otherwise it returns the SpecialMall_ItemInfo tip filled with an
    /// empty first slot, the name and a suffix: a count for expandable items, a duration for the
    /// rest.
    /// </summary>
    public static string GetItemNameAndCount(uint itemid, ushort count, int matune)
    {
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
        bool bNeedToken = true;
        // Only the pair 0 and 0 drops the suffix; a non-zero value in either shows the full tip,
        // so an expandable item with count 0 and matune 5 still shows 0 units.
        if (count == 0 && matune == 0)
            bNeedToken = false;

        CItemInfo info = ItemDataMgr.GetByID(itemid);
        if (info != null)
        {
            if (bNeedToken)
            {
                System.Text.StringBuilder moreInfo = new System.Text.StringBuilder();

                if (info.IsExpandable())
                {
                    moreInfo.Append(count.ToString());
                    moreInfo.Append(SystemTips.GetTipsContent("ItemBag_Unit"));
                    strBuilder.Append(SystemTips.GetTipsContent("SpecialMall_ItemInfo",
                                                    new string[] { string.Empty, info.m_strName, moreInfo.ToString() }));
                }
                else
                {
                    // A non-negative matune is a duration in seconds; -1 shows the permanent tip,
                    // and any other negative leaves the suffix empty.
                    if (matune >= 0)
                    {
                        // A 0 duration means none was given, so the item's own m_nMatune is used;
                        // if that is also 0, nothing is appended.
                        if (matune == 0)
                            matune = info.m_nMatune;

                        // Splits seconds into days, hours and minutes and drops leftover seconds:
                        // 90061 gives 1 day (90061/86400), 1 hour (3661/3600) and 1 minute
                        // (61/60). Zero parts are skipped, so 7200 shows only 2 hours.
                        int iDay = matune / (3600 * 24);
                        int iHour = (matune % (3600 * 24)) / 3600;
                        int iMinute = (matune % 3600) / 60;

                        if (iDay > 0)
                        {
                            moreInfo.Append(iDay.ToString());
                            moreInfo.Append(SystemTips.GetTipsContent("ItemBag_Day"));
                        }
                        if (iHour > 0)
                        {
                            moreInfo.Append(iHour.ToString());
                            moreInfo.Append(SystemTips.GetTipsContent("ItemBag_Hour"));
                        }
                        if (iMinute > 0)
                        {
                            moreInfo.Append(iMinute.ToString());
                            moreInfo.Append(SystemTips.GetTipsContent("ItemBag_Minute"));
                        }
                    }
                    else if (matune == -1)
                    {
                        moreInfo.Append(SystemTips.GetTipsContent("ItemBag_Forever"));
                    }

                    strBuilder.Append(SystemTips.GetTipsContent("SpecialMall_ItemInfo",
                                                            new string[] { string.Empty, info.m_strName, moreInfo.ToString() }));
                }
            }
            else
            {
                strBuilder.Append(info.m_strName);
            }
        }
        return strBuilder.ToString();
    }

    /// <summary>
    /// Multiplies the localScale of every ancestor, excluding go itself, and returns the per-axis
    /// reciprocal, so using it as go's local scale cancels the ancestors' scaling. A parent at x 2
    /// under a grandparent at x 4 gives 8, so x becomes 0.125; an object without a parent gets
    /// (1,1,1).
    /// </summary>
    public static Vector3 GetRootScale(GameObject go)
    {
        Vector3 scale = Vector3.one;
        Transform tran = go.transform;
        while (tran.parent != null)
        {
            tran = tran.parent;
            scale.x *= tran.localScale.x;
            scale.y *= tran.localScale.y;
            scale.z *= tran.localScale.z;
        }
        return new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z);
    }

    public static Transform GetRootGameObject(Transform go)
    {
        Transform tran = go;
        while (tran.parent != null)
        {
            tran = tran.parent;
        }

        return tran;
    }

    public static bool IsExpGene(ushort geneId)
    {
        if (geneId == 1001 || geneId == 7001)
            return true;

        return false;
    }

    /// <summary>
    /// True only for ids 7003, 7004 and 7005.
    /// </summary>
    public static bool IsSpecialGene(ushort geneId)
    {
        if (!IsExpGene(geneId))
        {
            if (geneId == 7003 || geneId == 7004 || geneId == 7005)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Walks every UILabel below go, inactive ones included, and gives GlobalValue.s_UIFont to
    /// labels with no font or with the font named pr_ui-font; labels on other fonts keep them.
    /// s_UIFont should be loaded first, since a null value is assigned as is.
    /// </summary>
    public static void SetFont(GameObject go)
    {
        UILabel[] labels = go.GetComponentsInChildren<UILabel>(true);
        int nLen = labels.Length;
        for (int i = 0; i < nLen; ++i)
        {
            UILabel label = labels[i];
            if (label != null)
            {
                if (label.font == null || label.font.name == "pr_ui-font")
                {
                    label.font = GlobalValue.s_UIFont;
                }
            }
            else
            {
                Debug.LogError("GlobalFunc SetFont failed.UILabel can not be null.");
            }
        }
    }
    /// <summary>
    /// Switches the Camera beside each UICamera below go, inactive ones included, from srcFlags to
    /// destFlags; cameras with other flags are left alone.
    /// </summary>
    public static void SetCameraClearFlags(GameObject go, CameraClearFlags srcFlags, CameraClearFlags destFlags)
    {
        UICamera[] cameras = go.GetComponentsInChildren<UICamera>(true);
        int nLen = cameras.Length;
        for (int i = 0; i < nLen; ++i)
        {
            UICamera camera = cameras[i];
            if (camera != null)
            {
                Camera c = camera.gameObject.GetComponent<Camera>();
                if (c != null && c.clearFlags == srcFlags)
                {
                    c.clearFlags = destFlags;
                }
            }
        }
    }
    // 获取颜色
    public static Color GetColor(byte nGeneColor)
    {
        // Gene color codes 5 and 12 to 15 map to fixed 0–255 RGB triples scaled by GetColorHelp;
        // every other code takes the last branch.
        if (nGeneColor == 5)
        {
            return GetColorHelp(255, 254, 167, 90, 91, 2);
        }
        else if (nGeneColor == 12)
        {
            return GetColorHelp(235, 235, 235, 95, 88, 104);
        }
        else if (nGeneColor == 13)
        {
            return GetColorHelp(253, 192, 254, 231, 98, 255);
        }
        else if (nGeneColor == 14)
        {
            return GetColorHelp(4, 102, 235, 1, 21, 147);
        }
        else if (nGeneColor == 15)
        {
            return GetColorHelp(148, 255, 183, 1, 76, 45);
        }
        else
        {
            return new Color(255, 255, 255);
        }
    }

    /// <summary>
    /// Divides each 0–255 channel by 255 into Unity's 0–1 range with alpha 1; 255 gives 1.0 and 90
    /// gives about 0.353.
    /// </summary>
    public static Color GetColorHelp(float fr, float fg, float fb, float fbr, float fbg, float fbb)
    {
        float r = fr / 255;
     float g = fg / 255;
        float b = fb / 255;
        return new Color(r, g, b, 1);
    }

    // 设置层
    public static void SetLayer(GameObject target, GameLayer layer, bool bRecursive, GameLayer SrcLayer)
    {
        // Sets the layer when SrcLayer is NONE or equals the current layer, so a caller can move
        // only the objects on one layer. With bRecursive it descends into every child with the
        // same filter, even below parents that did not match. A null target does nothing.
        if (target != null)
        {
            if (SrcLayer == GameLayer.NONE 
                || target.layer == (int)SrcLayer)
            {
                target.layer = (int)layer;
            }
            if (bRecursive)
            {
                foreach (Transform t in target.transform)
                {
                    SetLayer(t.gameObject, layer, bRecursive, SrcLayer);
                }
            }
        }
    }
    // 获取Sprite缩放
    public static Vector3 SpriteScale(UIAtlas uiAtlas, string spriteName)
    {
        // Returns the sprite's outer rect size as (width, height, 1). An empty name or a null
        // atlas keeps Vector3.one; a missing sprite also keeps it, after logging an error.
        Vector3 scale = Vector3.one;
        if (uiAtlas != null && spriteName.Length > 0)
        {
            UIAtlas.Sprite sp = uiAtlas.GetSprite(spriteName);
            if (sp != null)
            {
                Rect r = sp.outer;
                scale = new Vector3(r.width, r.height, 1f);
            }
            else
            {
                Debug.LogError("Sprite: " + spriteName + " not exist in atlas: " + uiAtlas.name);
            }
        }
        return scale;
    }
    // 是否有中文
    public static bool HasChinese(string strContent)
    {
        // Encodes with the shared charset and returns true when there are more bytes than
        // characters, meaning some character needs more than one byte. Which characters do depends
        // on the encoding CommonFunc returns, so other multibyte scripts also count.
        byte[] iLengthBytes 
            = CommonFunc.GetCharsetEncoding().GetBytes(strContent);
        if (iLengthBytes.Length > strContent.Length)
            return true;
        return false;
    }

    /// <summary>
    /// 是否英文或者数字字符串
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    public static bool IsAlphabetOrNumStr(string strValue)
    {
        // Null and empty strings return false: the + needs at least one character, and the anchors
        // reject anything but ASCII letters and digits, so 'abc123' passes and 'ab c' fails.
        if (strValue != null) 
        {
            string strPattern = @"^[A-Za-z0-9]+$";
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(strPattern);
            return regex.IsMatch(strValue);
        }
        return false;
    }

    public static int GetTextLength(string strContent)
    {
        byte[] iLengthBytes
            = CommonFunc.GetCharsetEncoding().GetBytes(strContent);
        return iLengthBytes.Length;
    }
    // 将int格式的时间转换成DateTime
    public static DateTime GetDateTimeByInt32From1970(int nConvertTime)
    {
        // Adds nConvertTime seconds to the parsed epoch midnight, then a fixed 7 hours, whatever
        // the device's time zone. 0 gives 07:00 on the epoch day and 3600 gives 08:00; negative
        // input lands before the epoch.
        TimeSpan s = new TimeSpan(0, 0, nConvertTime);
        DateTime t1970 = Convert.ToDateTime("1970-01-01 00:00:00");

        DateTime ret = t1970 + s;
        TimeSpan s2 = new TimeSpan(7, 0, 0);    // +7时区
        ret += s2;
        return ret;
    }

    // 将uint格式的时间转换成DateTime
    public static DateTime GetDateTimeByUnsignedInt32From1970(uint nConvertTime)
    {
        // TimeSpan takes seconds as an int, so values above int.MaxValue (2147483647) are split:
        // that maximum goes through the int converter and the remainder is added as a second span.
        // For example, 2147483747 gives the maximum plus 100 seconds.
        uint nSecBy2038 = nConvertTime;
        uint nDay = 0;
        if (nSecBy2038 > 2147483647)   //超过2038年问题
        {
            nSecBy2038 = 2147483647;   // 2038年1月19日11时14分07秒
            nDay = nConvertTime - nSecBy2038;
        }

        // int格式2038年的时间
        DateTime ret = GetDateTimeByInt32From1970((int)nSecBy2038);

        if (nDay > 0)
        {
            TimeSpan ts = new TimeSpan(0, 0, (int)nDay);
            ret += ts;
        }
        return ret;
    }

    // 脸部换装
    public static bool InUnequipType(ItemCloth_Type clothType)
    {
        // True for the nine slots listed, false for every other cloth type.
        if (clothType == ItemCloth_Type.ItemCloth_Type_Cap
            || clothType == ItemCloth_Type.ItemCloth_Type_Facial_Content
            || clothType == ItemCloth_Type.ItemCloth_Type_Shoulders
            || clothType == ItemCloth_Type.ItemCloth_Type_Wing
            || clothType == ItemCloth_Type.ItemCloth_Type_LeftHand
            || clothType == ItemCloth_Type.ItemCloth_Type_RightHand
            || clothType == ItemCloth_Type.ItemCloth_Type_Wrist
            || clothType == ItemCloth_Type.ItemCloth_Type_Hip
            || clothType == ItemCloth_Type.ItemCloth_Type_Socks)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 计算完美击打连击
    /// </summary>
    /// <param name="perfectCount"></param>
    /// <returns></returns>
    public static ContinuousBeatBonus CalcuPerfectBonus(int perfectCount)
    {
        // Checks thresholds from high to low, so the first match wins: 1 gives Lv1, 2 Lv2, 3–4
        // Lv3, 5–7 Lv4, 8 or more Lv5; 0 and negatives stay None.
        ContinuousBeatBonus continuousBeatBonus = ContinuousBeatBonus.None;
        if (perfectCount >= 8)
        {
            continuousBeatBonus = ContinuousBeatBonus.Lv5;
        }
        else if (perfectCount >= 5)
        {
            continuousBeatBonus = ContinuousBeatBonus.Lv4;
        }
        else if (perfectCount >= 3)
        {
            continuousBeatBonus = ContinuousBeatBonus.Lv3;
        }
        else if (perfectCount >= 2)
        {
            continuousBeatBonus = ContinuousBeatBonus.Lv2;
        }
        else if (perfectCount >= 1)
        {
            continuousBeatBonus = ContinuousBeatBonus.Lv1;
        }

        return continuousBeatBonus;
    }

    /// <summary>
    /// 数据存储根目录
    /// </summary>
    public static string GetAppDir()
    {
        // Web players, macOS standalone and iOS use persistentDataPath, and Android uses a fixed
        // folder under GlobalValue.StorageDir. Every other platform, editors included, uses the
        // folder above dataPath. Each branch ends with a slash, which GlobalValue relies on when
        // it appends res/ and similar names.
        string s_AppDir = string.Empty;
        if (Application.platform == RuntimePlatform.WindowsWebPlayer
            || Application.platform == RuntimePlatform.OSXWebPlayer
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            s_AppDir = Application.persistentDataPath + "/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            s_AppDir = GlobalValue.StorageDir + "/bridenor/lwts/";
        }
        else
        {
            s_AppDir = Application.dataPath + "/../";
        }
        return s_AppDir;
    }

    /// <summary>
    /// 获取手机类型
    /// </summary>
    public static Phone_OS GetPhoneOS()
    {
        // Reports Android on every platform.
        return Phone_OS.Android;
    }
    /// <summary>
    /// 获取根存储目录
    /// </summary>
    public static string GetStorageDir()
    {
        return PCommonLogic.GetStorageDir();
    }
    /// <summary>
    /// 获取sd卡存储目录
    /// </summary>
    public static string GetStorageRootDir()
    {
        return PCommonLogic.GetAndroidSDCardDir();
    }
    /// <summary>
    /// 获取分包大小
    /// </summary>
    public static string GetPackageSize()
    {
        string packageSize = "0";
        
        // Whatever the update logic returns is kept, even null, and a null makes
        // GlobalValue.PackageSize ask again on its next read.
        packageSize = PAutoUpdateLogic.GetExtraPackageSize();
        
        return packageSize;
    }

    /// <summary>
    /// 是否是基础包
    /// </summary>
    public static bool IsNewPackage()
    {
        bool bNew = false;
        // GlobalValue.s_PackageType turns true into Package_Type.New and false into
        // Package_Type.All.
        bNew = PAutoUpdateLogic.IsBasicPackage();
        return bNew;
    }
    
    /// <summary>
    /// 显示下载包
    /// </summary>
    public static void ShowDownloadPackage()
    {
        PAutoUpdateLogic.DownloadPackage();
    }

    /// <summary>
    /// 显示客户反馈
    /// </summary>
    /// <param name="accountId">账户ID</param>
    /// <param name="serverId">服务器ID</param>
    public static void ShowFeedback(string accountId, string serverId)
    {
        PFeedbackLogic.ShowFeedback(accountId, serverId);
    }

    /// <summary>
    /// 显示账户管理中心
    /// </summary>
    /// <param name="puid"></param>
    public static void ShowAccountMgr(string puid)
    {
    }

    /// <summary>
    /// 检查是否要弹评分通知
    /// </summary>
    public static void GetRatingNotification()
    {
    }

    /// <summary>
    /// 调用java函数
    /// </summary>
    /// <param name="nWhat"></param>
    public static void SendPlatformUnityMsg(int nWhat)
    {
        // Opens a JNI handle to the Java SDK class, calls its static SendUnityMessage with nWhat,
        // and disposes the handle when the using block ends; this needs an Android runtime.
        using (AndroidJavaClass jclass = new AndroidJavaClass("com.ixlefen.common.inface.SDKManager"))
        {
            jclass.CallStatic("SendUnityMessage", nWhat);
        }
    }

    public static void SetPlatformPaymentString(string strPayment, string roleId, string roleName, string roleLevel)
    {
    }

    public static void SetPlatformPaymentString(string strPayment)
    {
    }

    public static void SetPlatformPaymentString(string strPayment, string roleId, string roleName, string roleLevel, string money, string viplevel, string group)
    {
    }
    
    /// <summary>
    /// 调用平台特殊方法
    /// </summary>
    public static void CallPlatformMethod(string methodName, params string[] args)
    {
        // The params array passes through unchanged; with no extra arguments it is empty, not
        // null.
        PCommonLogic.CallPlatformMethod(methodName, args);
    }

    /// <summary>
    /// 截屏目录
    /// </summary>
    public static string GetCaptureRelativeDir()
    {
        string relativeCapturePath = "screenshot/";
        relativeCapturePath = "lwscreenshot/";
        return relativeCapturePath;
    }
    
    /// <summary>
    /// 截屏目录
    /// </summary>
    public static string GetCaptureAbsoluteDir()
    {
        // Joins the SD card root from GlobalValue, a slash and the relative folder; the root is
        // looked up on first use.
        return GlobalValue.StorageRootDir + "/" + GetCaptureRelativeDir();
    }

    /// <summary>
    /// 计算角度
    /// 以(0, 1)为起点，顺时针计算角度
    /// </summary>
    public static float CalcAngle(Vector2 scr, Vector2 des, bool isYfowardDown)
    {
        // Returns the clockwise angle from straight up to the vector from scr to des, in 0–360.
        // Vector2.Angle only gives 0–180, so vectors with a negative x become 360 minus that
        // angle. isYfowardDown flips y first, for screens where y grows downward. (1,0) gives 90,
        // (0,-1) gives 180 and (-1,0) gives 270.
        Vector2 pos = des - scr;
        if (isYfowardDown)
        {
            pos.y *= -1;
        }
        float angle = Vector2.Angle(Vector2.up, pos);
        if (pos.x < 0)
        {
            angle = 360 - angle;
        }
        return angle;
    }

    /// <summary>
    /// 语音登录
    /// </summary>
    public static void VoiceLogin(string roleName)
    {
        Debug.Log("----------VoiceLogin----------" + roleName);
       
        PSpeechLogic.BeginRecord(roleName, string.Empty, string.Empty);
    }

    public static void SendFeedBackInfo()
    {
        CallPlatformMethod("GetFeedBackInfo");
    }
    //弹出提示
    public static void ShowToast(string tips)
    {
        PCommonLogic.ShowToast(tips);
    }
    /// <summary>
    /// 播放语音
    /// </summary>
    public static void PlayVoice(string url)
    {
        UnityEngine.Debug.Log("----------PlayVoice----------");
        PSpeechLogic.PlaySpeech(url);
    }
    /// <summary>
    /// 停止播放语音
    /// </summary>
    public static void StopVoice()
    {
        UnityEngine.Debug.Log("-----------StopVoice-----------");
        PSpeechLogic.StopSpeech();
    }

    public static void DidLogin(uint roleId)
    {
    }
    
    /// <summary>
    /// 获取MeshFilter模型边框
    /// </summary>
    public static float GetMeshFilterWidth(MeshFilter meshFilter)
    {
        // Returns the largest of the mesh's extents on x, y and z; extents (2, 5, 3) give 5. A
        // null filter logs an error and returns 0, as do a null mesh and a mesh without vertices.
        float borderNum = 0f;
        if (meshFilter != null)
        {
            Mesh mesh = meshFilter.mesh;
            if(mesh != null)
            {
                Vector3 xyz = GetMeshxyz(mesh.vertices);
                borderNum = xyz.x > xyz.y ? xyz.x : xyz.y;
                if (borderNum < xyz.z) borderNum = xyz.z;
            }
        }
        else
        {
            Debug.LogError("meshFilter can not be null" );
        }
        return borderNum;
    }

    /// <summary>
    /// Scans the vertices once, starting from the first, keeping the per-axis minimum and maximum,
    /// and returns max minus min: the size of the axis-aligned box in mesh space. (0,0,0) and
    /// (2,-1,4) give (2,1,4); null or empty input gives zero.
    /// </summary>
    public static Vector3 GetMeshxyz(Vector3[] vertices)
    {
        Vector3 _xyz = new Vector3();
        if (vertices != null && vertices.Length >= 1)
        {
            Vector3 maxc = vertices[0];
            Vector3 minc = vertices[0];
            for (int i = 1; i < vertices.Length; i++)
            {
                Vector3 v = vertices[i];
                if (maxc.x < v.x) maxc.x = v.x;
                if (minc.x > v.x) minc.x = v.x;
                if (maxc.y < v.y) maxc.y = v.y;
                if (minc.y > v.y) minc.y = v.y;
                if (maxc.z < v.z) maxc.z = v.z;
                if (minc.z > v.z) minc.z = v.z;
            }
            _xyz.x = maxc.x - minc.x;
            _xyz.y = maxc.y - minc.y;
            _xyz.z = maxc.z - minc.z;
        }
        return _xyz;
    }

    public static void OnLevelUp(ushort level)
    {
    }

    //设置货币可获得
    public static void SetCurrencys(string currencys)
    {
    }

    public static void GetOtherPlayerInfo(GameMsgBase msg)
    {
        // The message must be a GameMsg_S2C_AskPlayInfo, or the cast throws. A role id above 0
        // opens the info card with the card data; otherwise an OK tip box says the player is
        // offline.
        GameMsg_S2C_AskPlayInfo info = (GameMsg_S2C_AskPlayInfo)msg;
        if (info.pPlayerCardInfo.m_nRoleID > 0)
        {
            UIMgr.ShowUISync(UIFlag.UI_InfoCard, info.pPlayerCardInfo);
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Infocard_PlayerOffLine"), null);
        }
    }

    public static void SetPlatformUserInfo(string m_strPayment, string serverName, string roleId, string roleName, string roleLevel, string money,string _group,string vipLevel)
    {
        // Builds a JSON object from ThirdData's account fields and the role arguments under a user
        // key; it is only logged, and a non-empty result gates the send below.
        Dictionary<string, string> userDic = new Dictionary<string, string>();
        userDic.Add("account",      ThirdData.m_AccountId);
        userDic.Add("username",     ThirdData.m_AccountName);
        userDic.Add("pid",          ThirdData.m_Pid);
        userDic.Add("puid",         ThirdData.m_Puid);
        userDic.Add("serverid",     ThirdData.m_ServerId);
        userDic.Add("servername",   serverName);
        userDic.Add("roleid",       roleId);
        userDic.Add("rolename",     roleName);
        userDic.Add("rolelevel",    roleLevel);

        Hashtable table = new Hashtable();
        table.Add("user", userDic);
        
        String jsonMsg = MiniJSON.jsonEncode(table);
        if (!string.IsNullOrEmpty(jsonMsg))
        {
            Debug.Log("---userInfo-------" + jsonMsg);


            // Sends the same account and role data, plus the payment string and VIP level, to the
            // platform as a PUserInfo.
            PUserInfo userInfo  = new PUserInfo();
            userInfo.AccountID  = ThirdData.m_AccountId;
            userInfo.PID        = ThirdData.m_Pid;
            userInfo.PUID       = ThirdData.m_Puid;
            userInfo.ServerID   = ThirdData.m_ServerId;
            userInfo.ServerName = serverName;
            userInfo.UserName   = ThirdData.m_AccountName;
            userInfo.RoleId     = roleId;
            userInfo.RoleName   = roleName;
            userInfo.RoleLevel  = roleLevel;
            userInfo.PaymentString = m_strPayment;
            userInfo.VipLevel = vipLevel;

            PCommonLogic.SendUserInfoMessage(userInfo);
        }
    }
    //得到所有服信息
    public static string GetServers()
    {
        string servers = string.Empty;
        servers = PLoginLogic.GetServerInfo();
        
        return servers;
    }

    //第三方平台充值
    public static void SetPlatformPaymentStringTencent(string platform)
    {
        // A null or empty name does nothing; otherwise it is called as a platform method with no
        // arguments.
        if (!string.IsNullOrEmpty(platform))
        {
            CallPlatformMethod(platform);
        }
    }
    /// <summary>
    /// 0内部登录
    /// 1 第三方登录
    /// </summary>
    /// <returns></returns>
    public static int UseInternalLogin()
    {
        return 0;
    }
}
