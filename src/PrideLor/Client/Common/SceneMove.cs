namespace PrideLor.Client.Common
{
    /// <summary>
    /// 场景移动的方法
    /// </summary>
    public enum SceneMove
    {
        /// <summary>
        /// None is -1, so the default value 0 is WeddingOut, not None.
        /// </summary>
        None = -1,

        WeddingOut = 0,     // 婚礼外景
        Amusement,          // 娱乐场景
        WaitingRoom,        // 个人房间
        CeremonyOut = 3,    // 舞团外景
    }
}
