namespace PrideLor.Client.Common
{
    public enum SongMode
    {
        /// <summary>
        /// Taiko is 1 and the later modes follow in order, so SuperOsu is 8 and Max is 9.
        /// </summary>
        None = 0,/// 无模式
        Taiko = 1, /// 太鼓模式
        Tradition,/// 传统模式
        Osu,/// osu模式
        Rhythm,/// 节奏模式
        HeartBeat,/// 心跳模式
        Audition,/// 海选模式
        Rainbow,/// 彩虹模式
        SuperOsu,/// 超级osu模式
        Max,
    };
}
