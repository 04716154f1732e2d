/*
 * Holds enums for a medal's state and for the outcomes of showing a medal, claiming a condition
 * reward and exchanging a medal. Only MedalState gives explicit values, 0 to 3. The other enums
 * number their members from 0 in declaration order.
 */
using PrideLor.Client.Network;

namespace PrideLor.Client.Network.Medal
{
    public enum MedalState
    {
        MedalState_Underway = 0,    //进行中
        MedalState_Activite = 1,    //已激活
        MedalState_Invalid = 2,    //已失效
        MedalState_Show = 3
    }

    public enum eSetMedalShowRes
    {
        eSetMedalShowFail,
        eSetMedalShowSuccess,
    }

    public enum eMedalGetConditionReward
    {
        eMedalGetConditionRewardFail,
        eMedalGetConditionRewardSuccess,
        emedalGetConditionRewardNull,
        eMedalGetConditionRewardAlreadyGet,
        eMedalGetConditionRewardVipTimeOut

    }

    public enum eMedalExchangeRes
    {
        eMedalExchangeFail,
        eMedalExchangeSuccess,
    }
}
