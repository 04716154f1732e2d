/*
 * Builds the share text for the mall share screen. It starts from the system-wide social share
 * text. When the mall share state is on and mall share activity data is loaded, it switches to the
 * activity's own text and fills that text's placeholder with a list of item names. The names come
 * from the '|'-separated IDs in ShareData.ExData, and only items whose cloth position the activity
 * rewards are kept. They are joined with the "All_Comma" tip as separator.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.SystemSetting;
using System.Collections.Generic;
using System.Text;
public class MallShareContent : IShareContent
{
    public string GetContent()
    {
        string strShareText = SystemManager.SysMgr.m_strSocialShareText;
        if (CanShare())
        {
            CMallShareActivityInfo MallShareActivitiInfo = AllActivityData.m_MallShareActivitiInfo;
            if (MallShareActivitiInfo != null)
            {
                strShareText = MallShareActivitiInfo.m_MallShareInfo.m_strShareText;
                // string.Format puts the joined names into placeholder {0}; a placeholder index
                // above 0 in the activity text would throw FormatException, since only one
                // argument is passed.
                strShareText = string.Format(strShareText,GetCloth());
            }
        }
        return strShareText;
    }

    private string GetCloth()
    {
        string strCloth = ShareData.ExData;
        string[] arrCloth = strCloth.Split('|');
        StringBuilder clothString = new StringBuilder();


        List<string> clothList = new List<string>();

        CMallShareActivityInfo MallShareactivity = AllActivityData.m_MallShareActivitiInfo;

        if (arrCloth.Length > 0)
        {
            uint clothID = 0;
            for (int i = 0; i < arrCloth.Length; i++)
            {
                clothID = 0;
                // A segment that fails to parse leaves clothID at 0, and the next check skips it,
                // so empty segments such as the middle of "12||34" are ignored.
                uint.TryParse(arrCloth[i],out clothID);
                if(clothID != 0)
                {
                  CItemInfo ItemInfo = ItemDataMgr.GetByID(clothID);
                  if (ItemInfo != null && MallShareactivity != null && MallShareactivity.IsRewardPart(ItemInfo.GetClothPos())) //服装且是活动要求的服装才能分享
                  {
                        clothList.Add(ItemInfo.m_strName);
                  }
                }
            }

            for (int i = 0; i < clothList.Count; i++)
            {
                clothString.Append(clothList[i]);
                // The separator goes only between names: for three kept names it is appended after
                // the first and second, never after the last.
                if (i + 1 != clothList.Count)
                {
                    clothString.Append(SystemTips.GetTipsContent("All_Comma"));
                }
            }
        }
        return clothString.ToString();
    }

    public bool CanShare()
    {
        return ShareData.GetShareState(ShareUIFlag.Mall);
    }
}
