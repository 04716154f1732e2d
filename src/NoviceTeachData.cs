using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;

/// <summary>
/// The novice teaching scene's roles: the teacher, and the models that stand in for the roles at
/// the scene's stand points (the player's tries the clothes on).
/// </summary>
public class NoviceTeachData
{
    private static NewPlayer s_MainModel = null;

    /// <summary>
    /// The teacher: a role of the other sex.
    /// </summary>
    public static NovicePlayer CreateTeacher()
    {
        BriefAttr attr = new BriefAttr();
        attr.m_strRoleName = SystemTips.GetTipsContent("NoviceTeach_TeacherName");
        attr.m_bIsBoy = NewPlayer.MainPlayer == null || !NewPlayer.MainPlayer.RoleAttr.IsBoy;
        NovicePlayer teacher = new NovicePlayer();
        teacher.m_Player = NewPlayer.CreateLogic(attr, true, null, null, false);
        return teacher;
    }

    /// <summary>
    /// A model of the role, made at the stand point.
    /// </summary>
    public static IEnumerator ReplacePlayer(NewPlayer player, GameObject stand, PhysicsType physicsType)
    {
        NewPlayer model = NewPlayer.CopyLogic(player, stand);
        if (model == null)
        {
            yield break;
        }
        if (player == NewPlayer.MainPlayer)
        {
            s_MainModel = model;
        }
        IEnumerator itor = model.CreatePhysics(true, physicsType);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    public static IEnumerator DestroyPlayer(NovicePlayer novice)
    {
        if (novice == null || novice.m_Player == null)
        {
            yield break;
        }
        IEnumerator itor = novice.m_Player.DestroyPlayer();
        while (itor.MoveNext())
        {
            yield return null;
        }
        novice.m_Player = null;
    }

    /// <summary>
    /// The player's model puts the clothes on.
    /// </summary>
    public static IEnumerator TryCloth(List<uint> itemIds)
    {
        if (s_MainModel == null)
        {
            yield break;
        }
        foreach (uint id in itemIds)
        {
            CItemInfo info = ItemDataMgr.GetByID(id);
            if (info == null || !info.IsCloth())
            {
                continue;
            }
            IEnumerator itor = s_MainModel.LoadBodyPartAsync(info.m_nType, (ItemCloth_Type)info.GetClothPos(), info.m_strIcon + ".clh", info.ExcludeItems, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }
}
