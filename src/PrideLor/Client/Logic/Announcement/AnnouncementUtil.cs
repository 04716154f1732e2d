/*
 * Enums for announcement categories and hyperlink target kinds.
 */
using PrideLor.Client.Data;
using UnityEngine;

namespace PrideLor.Client.Logic.Announcement
{
    public enum AnnounceType
    {
        Announce,   // 公告
        Active,     // 活动
        News        // 消息
    }

    public enum HyperlinkType
    {
        /// <summary>
        /// Zero value, so an unset field reads as None.
        /// </summary>
        None,
        Mall,
        Recharge,
    }
}
