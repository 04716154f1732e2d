namespace PrideLor.Client.Common
{
    public enum AmusementActionType
    {
        None = 0,
        UseDevice = 1,//使用设备
        LeaveDevice = 2,//离开设备
        InviteDevice = 3,//邀请设备
        RequestDevice = 4,//请求设备
        ResponseDevice = 5,//响应设备
        Pose = 6,//摆pose
        StopPose = 7,//取消pose
        /// <summary>
        /// Time egg actions 8 to 11 share this numbering with the device and pose actions.
        /// </summary>
        GetTimeEggGiftList = 8,//获取彩蛋礼物列表
        CommitTimeEggInfo = 9,//提交要创建的彩蛋信息
        CreateTimeEgg = 10,//创建彩蛋
        OpenTimeEgg = 11,//开启彩蛋
        QuitTimeEggDevice = 12,// leaves the time egg device
    }
}
