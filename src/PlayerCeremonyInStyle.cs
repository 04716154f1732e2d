/*
 * Player style for entering a ceremony. It reports the CeremonyIn type and the Walk move type,
 * turns chat bubbles off, and does nothing on awake or removal.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

/// <summary>
/// 仪式进场样式
/// </summary>
public class PlayerCeremonyInStyle : PlayerStyle
{
    /// <summary>
    /// 样式类型
    /// </summary>
    public override PlayerStyleType StyleType { get { return PlayerStyleType.CeremonyIn; } }

    /// <summary>
    /// 角色移动类型
    /// </summary>
    public override PlayerMoveType StyleMoveType { get { return PlayerMoveType.Walk; } }

    /// <summary>
    /// 需要聊天气泡
    /// </summary>
    public override bool NeedChatBubble { get { return false; } }

    public override void OnAwake()
    {
       
    }

    public override void BeRemoved()
    {
        
    }
}
