/*
 * One-byte room type enum whose only named value is 1.
 */
namespace PrideLor.Client.Network.Lantern
{
    /// <summary>
    /// 房间类型（LanternRoomInfo.m_RoomType）
    /// </summary>
    public enum EMROOMTYPE : byte
    {
        EMROOMTYPE_LANTERN = 1,
    }
}
