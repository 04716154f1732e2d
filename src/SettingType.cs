/*
 * Setting kinds numbered from zero: Env 0, Guide 1, Down 2.
 */
using UnityEngine;

public enum SettingType
{
    Env = 0,// 个人环境设置----暂时没用空的代替------
    Guide,// 新手引导设置
    Down,
};
