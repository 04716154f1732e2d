/*
 * Movement states numbered 0 to 2, with None as the zero default.
 */
using UnityEngine;
using PrideLor;

namespace PrideLor.Client.Common
{
    public enum PlayerMoveType
    {
        None,/// 无运动中状态
        Walk, /// 行走状态
        Fly, /// 飞状态
    };
}
