/*
 * Phone platforms numbered from zero, where None is the default.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
    public enum Phone_OS
    {
        None,
        Android,    // 安卓
        Ios,        // 苹果
    }
}
