/*
 * Currency kinds numbered 1 to 3, with None at zero.
 */
namespace PrideLor.Client.Common
{
    public enum Money_Type
    {
        None = 0,
        MB = 1,         //米币
        GoldCoin = 2,   //金币
        MBbind = 3,     //米币绑定
    };
}
