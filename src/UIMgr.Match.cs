using System.Collections;

// UIMgr's way into a match, apart so that the rest of UIMgr builds without the match classes.
public partial class UIMgr
{
    /// <summary>
    /// Loads the match a room starts: the stage and the match window of the song's mode.
    /// </summary>
    public static IEnumerator LoadMatch(byte[] stageInfo)
    {
        return CMatchBase.LoadMatch(stageInfo);
    }
}
