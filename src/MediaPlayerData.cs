using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Music;

/// <summary>
/// The world's background music list (the login's "BGM" packet) and the player's place in it.
/// </summary>
public class MediaPlayerData
{
    public static bool PlayMusic = true;

    private static List<CMusicInfo> s_MusicList = new List<CMusicInfo>();
    private static int s_nCurIndex = -1;

    /// <summary>
    /// The packet: the count of songs, then each song's id in the music table.
    /// </summary>
    public static void SerializeMedia(NetReadBuffer buffer)
    {
        s_MusicList.Clear();
        s_nCurIndex = -1;
        if (buffer == null)
        {
            return;
        }
        ushort count = buffer.GetUShort();
        for (int i = 0; i < count; i++)
        {
            CMusicInfo info = CMusicInfoManager.MusicDataMgr.GetMusicByID(buffer.GetUShort());
            if (info != null)
            {
                s_MusicList.Add(info);
            }
        }
    }

    public static CMusicInfo Next()
    {
        if (s_MusicList.Count == 0)
        {
            return null;
        }
        s_nCurIndex = (s_nCurIndex + 1) % s_MusicList.Count;
        return s_MusicList[s_nCurIndex];
    }

    public static CMusicInfo Previous()
    {
        if (s_MusicList.Count == 0)
        {
            return null;
        }
        s_nCurIndex = (s_nCurIndex - 1 + s_MusicList.Count) % s_MusicList.Count;
        return s_MusicList[s_nCurIndex];
    }
}
