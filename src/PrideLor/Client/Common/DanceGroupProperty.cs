/*
 * Dance group member standing, explicitly numbered 0 to 2, Founder at zero.
 */
namespace PrideLor.Client.Common
{
    public enum DanceGroupProperty
    {
        Founder = 0,    // 创始人
        SeniorMember = 1,// 正式成员
        NewComer = 2,    // 新手
    };
}
