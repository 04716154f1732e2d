/*
 * Internal quest target kinds, visible only within this assembly, numbered from TARGET_MUSIC at 0
 * to TARGET_SCHOOL at 8.
 */
using PrideLor.Client.Network;

namespace PrideLor.Client.Network.Quest
{
    enum eTargetType
    {
        TARGET_MUSIC,
        TARGET_ITEMUSE,
        TARGET_ITEMCOLLECTION,
        TARGET_LEVEL,
        TARGET_HOTVALUE,
        TARGET_FRIENDCOUNT,
        TARGET_MARRIAGELEVEL,
        TARGET_GROUPLEVEL,
        TARGET_SCHOOL,
    }
}
