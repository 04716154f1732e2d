
/*
 * Lists the outcomes reported by the pet features: entering the incubation room, starting
 * incubation, opening an egg, changing a pet's outfit, levelling up the incubator and speeding up
 * incubation. No member sets a value, so in every enum the Success member is 0 and the rest follow
 * in declaration order.
 */
namespace PrideLor.Client.Network.Pet
{
    public enum ePetEnterIncubationRoomRes       //请求进入孵化室
    {
        ePetEnterIncubationRoomRes_Success,

        ePetEnterIncubationRoomRes_LoadingInfos,
    }

    public enum ePetStartIncubationRes           //请求开始孵化
    {
        ePetStartIncubationRes_Success,

        ePetStartIncubationRes_LoadingInfos,

        ePetStartIncubationRes_Incubating,

        ePetStartIncubationRes_NotFoundItem,

        ePetStartIncubationRes_IsNotEgg,

        ePetStartIncubationRes_NotEnoughMoney,

        ePetStartIncubationRes_IncubatorLevelTooLow,

        /// <summary>
        /// SystemError is 7, the last of the eight start outcomes.
        /// </summary>
        ePetStartIncubationRes_SystemError,  
    }

    public enum ePetOpenEggRes    //请求打开宠物蛋
    {
        ePetOpenEggRes_Success,

        ePetOpenEggRes_LoadingInfos,

        ePetOpenEggRes_NoEgg,          //no info can use

        ePetOpenEggRes_NotFinished,  

        ePetOpenEggRes_SystemError,  
    }

    public enum ePetExchangeRes    //养成换装
    {
        ePetExchangeRes_Success,

        ePetExchangeRes_NotSelectedPet,    //当前没有选择宠物

        ePetExchangeRes_NotFoundPet,   //没有此只宠物
    }

    public enum ePetIncubatorLevelUpRes   //请求走鸡舍升级
    {
        ePetIncubatorLevelUpRes_Success,

        ePetIncubatorLevelUpRes_LoadingInfos,

        ePetIncubatorLevelUpRes_MaxLevel,

        ePetIncubatorLevelUpRes_NotEnoughMoney,
    }

    public enum ePetIncubationSpeedUpRes    //请求走孵化速度加速
    {
        ePetIncubationSpeedUpRes_Success,

        ePetIncubationSpeedUpRes_LoadingInfos,

        ePetIncubationSpeedUpRes_NoEgg,

        ePetIncubationSpeedUpRes_Finished,

        ePetIncubationSpeedUpRes_NotEnoughMoney,

        /// <summary>
        /// SystemError here is 5, against 7 for starting incubation and 4 for opening an egg, so
        /// the same name maps to different numbers across these enums.
        /// </summary>
        ePetIncubationSpeedUpRes_SystemError,
    }
}
