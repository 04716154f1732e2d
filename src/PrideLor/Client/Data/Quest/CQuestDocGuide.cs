/*
 * Holds the guide settings for one quest and loads or saves them on an XQFileStream in a fixed
 * order. The quest ID is given to the constructor and is not part of the stream, so the caller
 * must know which quest a record belongs to before calling Load. Load and Save handle the same
 * nine fields in the same order.
 */
using System;
using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Quest
{
    public class CQuestDocGuide
    {
        /// <summary>
        /// Every value starts at zero, false or an empty string, so the string properties read back
        /// as empty rather than null until something else is assigned.
        /// </summary>
        public CQuestDocGuide(UInt16 nQuestID)
        {
            QuestID = nQuestID;
            GuideAction = 0;
            GuideParam = 0;
            GuideStep = 0;
            GuideIsForce = false;
            GuideTips = string.Empty;
            GuideStartNPCImage = string.Empty;
            GuideStartNPCContent = string.Empty;
            GuideEndNPCImage = string.Empty;
            GuideEndNPCContent = string.Empty;
        }
        public void Load(XQFileStream xFs)
        {
            // GuideStep is read first, ahead of GuideAction, even though the constructor sets them
            // in the other order; Save keeps this stream order.
            GuideStep = xFs.ReadUShort();
            GuideAction = xFs.ReadUShort();
            GuideParam = xFs.ReadInt();
            GuideIsForce = xFs.ReadBoolEx();
            GuideTips = xFs.ReadString();
            GuideStartNPCImage = xFs.ReadString();
            GuideStartNPCContent = xFs.ReadString();
            GuideEndNPCImage = xFs.ReadString();
            GuideEndNPCContent = xFs.ReadString();
        }

        public void Save(XQFileStream xFs)
        {
            // Same order as Load: step, action, parameter, force flag, then the five strings.
            // QuestID is left out.
            xFs.WriteUShort(GuideStep);
            xFs.WriteUShort(GuideAction);
            xFs.WriteInt(GuideParam);
            xFs.WriteBool(GuideIsForce);
            xFs.WriteString2(GuideTips);
            xFs.WriteString2(GuideStartNPCImage);
            xFs.WriteString2(GuideStartNPCContent);
            xFs.WriteString2(GuideEndNPCImage);
            xFs.WriteString2(GuideEndNPCContent);
        }

        /// <summary>
        /// 任务ID
        /// </summary>
        public UInt16 QuestID { get; set; }

        /// <summary>
        /// 新手步骤
        /// </summary>
        public UInt16 GuideStep { get; set; }

        /// <summary>
        /// 要求动作
        /// </summary>
        public UInt16 GuideAction { get; set; }

        /// <summary>
        /// GuideAction的参数
        /// </summary>
        public int GuideParam { get; set; }
        /// <summary>
        /// 强制引导
        /// </summary>
        public bool GuideIsForce { get; set; }
        /// <summary>
        /// 下一步的提示语
        /// </summary>
        public string GuideTips { get; set; }

        /// <summary>
        /// 接任务的NPC图像
        /// </summary>
        public string GuideStartNPCImage { get; set; }
        /// <summary>
        /// 接任务的NPC内容
        /// </summary>
        public string GuideStartNPCContent { get; set; }

        /// <summary>
        /// 完成任务的NPC图像
        /// </summary>
        public string GuideEndNPCImage { get; set; }
        /// <summary>
        /// 完成任务的NPC内容
        /// </summary>
        public string GuideEndNPCContent { get; set; }

    }
}
