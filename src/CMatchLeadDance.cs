//--------------------------------------------------
//匹配场景中观察者跟随舞者换位
//--------------------------------------------------
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;
/// <summary>
/// Moves the dancers on a match stage so that the current lead dancer stands in the front slot,
/// animating each swap over a fixed switch time. InitLead must run first: it reads the starting
/// stand slot of each of the four room seats and finds the seat in slot 0. UpdateLead then
/// reassigns slots when the lead changes. In single mode the new lead swaps slots with the old one;
/// in team mode the leading team takes the front slots and the other team stands behind. Each
/// reassignment stores a per-seat velocity, and OnUpdate moves the players and their equipped pets
/// along it every frame until they reach their slots.
/// </summary>
public class CMatchLeadDance
{
    //当前领舞者的位置
    private int mLeadRoomPos = -1;
    //初始化时坐标是否合法
    private bool mValid = false;

    //舞台场景脚本
    private StageScene mStageScene = null;
    //位置替换时间
    private float mSwitchTime = 0.4f;

    //对应服务器所在位置,-1表示没有(服务器位置)
    //对应站位位置，领舞在中间-0，(1,2)在中(第一),(3,4)在两边(第二),(5,6)在后面
    private int[] mStandPos = new int[4];
    //位置切换速度
    private Vector3[] mSwitchSpeed = new Vector3[4];

    /// <summary>
    /// Team whose dancers hold the front slots; UpdateTeamLead compares against it so that slots
    /// are only reshuffled when the leading team changes.
    /// </summary>
    private RoomTeamColor m_LeaderTeam;
    private int m_DancerCount;

    public CMatchLeadDance()
    {
    }

    public void InitLead()
    {
        mStageScene = CSceneBehaviour.Current.GetComponent<StageScene>();
        // Total dancers in the room, used in team mode to size the front line.
        m_DancerCount = RoomData.DancerCount();
        if (mStageScene != null && mStageScene.DancerCount > 2)
        {
            //需要有替身,以及不能直接与队友位置替换
            mValid = true;
        }

        // Team mode marks the swap as valid even when the stage has two or fewer dancers.
        if(RoomData.DanceMode==RoomDanceMode.TEAM)
        {
            InitTeamLead();
        }
        
        if(!mValid)
        {
            return;
        }

        for (int i = 0; i < 4; i++)
        {
            int stagePos = mStageScene.GetStagePos(i);
            mStandPos[i] = stagePos;
            mSwitchSpeed[i] = Vector3.zero;

            // The seat already standing in slot 0 is taken as the starting lead; if none is,
            // mLeadRoomPos keeps -1.
            if (stagePos == 0)
            {
                mLeadRoomPos = i;
            }
        }
    }

    private void InitTeamLead()
    {
        mValid = true;
        m_LeaderTeam = RoomTeamColor.RED;
    }

    public void UpdateLead(int leadRoomPos)
    {
        RoomDanceMode danceMode = RoomData.DanceMode;

        switch (danceMode)
        {
            //个人舞蹈
            case RoomDanceMode.SINGLE:
                if (mValid)
                {
                    NewPlayer player = RoomData.GetRoomPlayerByPos(leadRoomPos);
                    //服务器上逻辑座位位置为0的站到最前面的位置
                    if (player != null && mStageScene != null && mLeadRoomPos != leadRoomPos)
                    {
                        //领舞置换到中间
                        Vector3 standPos = mStageScene.GetStandPosition(0);
                        // Dividing the displacement by mSwitchTime gives a velocity that covers it
                        // in 0.4 s, e.g. a 2-unit gap becomes 5 units per second.
                        mSwitchSpeed[leadRoomPos] = (standPos - player.transform.position) / mSwitchTime;

                        //原来领舞跟随位置替换
                        player = RoomData.GetRoomPlayerByPos(mLeadRoomPos);

                        if (player != null)
                        {
                            // The old lead takes over the slot the new lead is leaving, so the two
                            // dancers trade places.
                            mStandPos[mLeadRoomPos] = mStandPos[leadRoomPos];

                            standPos = mStageScene.GetStandPosition(mStandPos[leadRoomPos]);
                            mSwitchSpeed[mLeadRoomPos] = (standPos - player.transform.position) / mSwitchTime;
                        }
                        else
                        {
                            // With no player in the old lead's seat, its slot is cleared and it is
                            // not moved.
                            mStandPos[mLeadRoomPos] = -1;
                            mSwitchSpeed[mLeadRoomPos] = Vector3.zero;
                        }

                        //对站位替换
                        mStandPos[leadRoomPos] = 0;
                        // Remembering the new lead makes a repeated call with the same seat do
                        // nothing.
                        mLeadRoomPos = leadRoomPos;
                    }
                }
                break;
            //团队舞蹈
            default:
                // Any mode other than single is treated as team mode: only the lead's team colour
                // matters, not which seat leads.
                RoomPlayer roomPlayer = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, leadRoomPos);
                UpdateTeamLead(roomPlayer.TeamColor);
                break;
        }
    }

    private void UpdateTeamLead(RoomTeamColor teamColor)
    {
        if (m_LeaderTeam != teamColor)
        {
            // Lists are indexed by the team colour's integer value, so the array is sized to the
            // colour count.
            List<RoomPlayer>[] teamDancerList = new List<RoomPlayer>[(int)RoomTeamColor.MAX];
            Dictionary<int, RoomPlayer> roomPlayerDict = new Dictionary<int, RoomPlayer>();
            for(int i=(int)RoomTeamColor.RED;i<(int)RoomTeamColor.MAX;i++)
            {
                if(teamDancerList[i]==null)
                {
                    teamDancerList[i] = new List<RoomPlayer>();
                }
            }
            // Only occupied dancer seats are collected, and the dictionary keeps each player's
            // seat index for the reverse lookup below.
            for(int i=0;i<4;i++)
            {
                RoomPlayer roomPlayer = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
                if (roomPlayer != null)
                {
                    teamDancerList[(int)roomPlayer.TeamColor].Add(roomPlayer);
                    roomPlayerDict.Add(i, roomPlayer);
                }
            }

            bool leaderTeam=true;
            // The front line holds two dancers when there are more than two in the room and one
            // otherwise; with four dancers the leading team takes slots 0 and 1 and the other team
            // slots 2 and 3.
            int firstLineDancerCount = m_DancerCount;

            if(firstLineDancerCount > 2)
            {
                firstLineDancerCount = 2;
            }else
            {
                firstLineDancerCount = 1;
            }

            for(int i=(int)RoomTeamColor.RED;i<(int)RoomTeamColor.MAX;i++)
            {
                RoomPlayer roomPlayer = null;

                if(i==(int)teamColor)
                {
                    leaderTeam = true;
                }else
                {
                    leaderTeam = false;
                }

                for (int j = 0; j < teamDancerList[i].Count; j++)
                {
                    int randPos = 0;

                    roomPlayer = teamDancerList[i][j];
                    // Finds the seat of this player by scanning the seat map; if no entry matches,
                    // seat 0 is used.
                    foreach (KeyValuePair<int, RoomPlayer> kvp in roomPlayerDict)
                    {
                        if (kvp.Value == roomPlayer)
                        {
                            randPos = kvp.Key;
                        }
                    }

                    Vector3 standPos=Vector3.zero;

                    if(leaderTeam)
                    {
                        standPos = mStageScene.GetStandPosition(j);
                        mStandPos[randPos] = j;
                    }else
                    {
                        // Non-leading dancers are placed after the front line, numbered by their
                        // order within their team list.
                        standPos = mStageScene.GetStandPosition(j + firstLineDancerCount);
                        mStandPos[randPos] = j + firstLineDancerCount;
                    }

                    NewPlayer player = RoomData.GetRoomPlayerByPos(randPos);
                    if (player != null)
                    {
                        // Slots change even when no NewPlayer exists for the seat, but only seats
                        // with a player get a velocity to move.
                        mSwitchSpeed[randPos] = (standPos - player.transform.position) / mSwitchTime;
                    }
                }
            }

            //下一次就不用判断了
            m_LeaderTeam = teamColor;
        }
    }

    public void OnUpdate(float deltaTime)
    {
        if (mValid)
        {
            for (int i = 0; i < 4; i++)
            {
                // Seats with zero velocity are idle; a seat whose player or role attributes are
                // missing keeps its velocity and is tried again next frame.
                if (!Mathf.Approximately(mSwitchSpeed[i].magnitude, 0))
                {
                    NewPlayer player = RoomData.GetRoomPlayerByPos(i);
                    if (player != null && player.RoleAttr != null)
                    {
                        // The target slot is read again each frame, while the velocity keeps the
                        // direction set when the move began.
                        Vector3 standPos = mStageScene.GetStandPosition(mStandPos[i]);
                        //是否超过目标点
                        Vector3 distance = standPos - player.transform.position;
                        Vector3 speed = mSwitchSpeed[i] * deltaTime;

                        // When the remaining distance is no larger than this frame's step, the
                        // player snaps to the slot instead of overshooting it, and the zeroed
                        // velocity ends the move.
                        if (distance.magnitude > speed.magnitude)
                        {
                            player.transform.position += speed;
                        }
                        else
                        {
                            player.transform.position = standPos;
                            mSwitchSpeed[i] = Vector3.zero;
                        }

                        // The equipped pet follows its owner, offset by a fixed stage offset, on
                        // every frame the owner moves.
                        Pet pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
                        if (pet != null)
                        {
                            pet.SetPetPosition(player.transform.position + GlobalDef.PET_STAGE_POSITION_OFFSET);
                        }
                    }
                }
            }
        }
    }
}
