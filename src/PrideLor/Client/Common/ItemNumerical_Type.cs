using UnityEngine;

namespace PrideLor.Client.Common
{
    public enum ItemNumerical_Type
    {
        None = 0,
        Money = 1,          //老米币
        MCoin = 2,          //奇迹币
        MBCoin = 3,         //绑定奇迹币
        EXP = 4,            //经验
        Honor = 5,          //声望
        Contribution = 6,   //贡献
        VipValue = 7,       //VIP值
        Intimacy = 8,       //舞团亲密度
        /// <summary>
        /// Max follows Intimacy = 8, so it is 9.
        /// </summary>
        Max,
    };
}
