/*
 * Walks up to four dancers from their current spots to stand points chosen by sex and team.
 * HeartBeatTeamPos picks each dancer's target and a velocity that covers the distance in
 * mSwitchTime. OnUpdate, called every frame, steps the dancers there, keeps each equipped pet
 * beside its owner, and fires the stored callback once when enough dancers have stopped.
 * InitDancerPos must run first; without it, neither method does anything.
 */
using UnityEngine;
using PrideLor.Client.Common;
using HutongGames.PlayMaker;

public class HeartBeatDancerPos
{
    public delegate void OnFinished();
    private StageScene mStageScene = null;
    /// <summary>
    /// Time in seconds for each dancer to reach its stand point.
    /// </summary>
    private float mSwitchTime = 0.4f;
    /// <summary>
    /// Set once team positions have been assigned. It switches the pet offsets from the default
    /// offset to the boy/girl offsets.
    /// </summary>
    private bool m_bAfterSelect = false;

    /// <summary>
    /// Stand point index per room position: 0 male left, 1 male right, 2 female left, 3 female
    /// right.
    /// </summary>
    private int[] mStandPos = new int[4];

    /// <summary>
    /// World velocity per room position. A zero vector means the dancer is not moving.
    /// </summary>
    private Vector3[] mSwitchSpeed = new Vector3[4];
    private bool mValid = false;
    public OnFinished onFinished; // finished 
    /// <summary>
    /// Finds the stage scene of the current scene. Only when it is found are the update and
    /// team-switch methods enabled.
    /// </summary>
    public void InitDancerPos()
    {
        mStageScene = CSceneBehaviour.Current.GetComponent<StageScene>();
        if (mStageScene != null)
        {
            mValid = true;
            m_bAfterSelect = false;
        }
    }

    // switch position
    public void HeartBeatTeamPos(OnFinished finish)
    {
        if(mValid && mStageScene != null)
        {
            onFinished = finish;
            m_bAfterSelect = true;
            int standpos = -1;
            for (int i = 0; i < 4; ++i)
            {
                NewPlayer player = RoomData.GetRoomPlayerByPos(i);
                RoomPlayer roomPlayer = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer,i);
                if (player != null && roomPlayer != null)
                {
                    Vector3 target = player.transform.position;

                    if (roomPlayer.RoleSex == Sex_Type.Male)
                    {
                        if(roomPlayer.HBTeam == HeartBeatTeam.LEFT)
                        {
                            standpos = 0;
                            target = mStageScene.GetStandPosition(0);
                        }
                        else if (roomPlayer.HBTeam == HeartBeatTeam.RIGHT)
                        {
                            standpos = 1;
                            target = mStageScene.GetStandPosition(1);
                        }
                    }
                    else if (roomPlayer.RoleSex == Sex_Type.Female)
                    {
                        if (roomPlayer.HBTeam == HeartBeatTeam.LEFT)
                        {
                            standpos = 2;
                            target = mStageScene.GetStandPosition(2);
                        }
                        else if (roomPlayer.HBTeam == HeartBeatTeam.RIGHT)
                        {
                            standpos = 3;
                            target = mStageScene.GetStandPosition(3);
                        }
                    }

                    mSwitchSpeed[i] = (target - player.transform.position) / mSwitchTime;
                    mStandPos[i] = standpos;
                }
            }
        }
    }

    public void OnUpdate(float deltaTime)
    {
        if(mValid)
        {
            int finished = 0;
            for (int i = 0; i < 4; ++i)
            {
                NewPlayer player = RoomData.GetRoomPlayerByPos(i);
                if (player != null)
                {
                    // Zero speed means this dancer is not moving, so it counts as finished.
                    if (!Mathf.Approximately(mSwitchSpeed[i].magnitude, 0))
                    {
                        Vector3 target = mStageScene.GetStandPosition(mStandPos[i]);
                        Vector3 distance = target - player.transform.position;
                        Vector3 deltaDistance = mSwitchSpeed[i] * deltaTime;
                        
                        // Moves by one frame's step until the remaining distance is no longer than
                        // that step, then snaps to the target. At 5 units/s and dt 0.1, each step
                        // is 0.5, so 2 units take four frames.
                        if (distance.magnitude > deltaDistance.magnitude)
                        {
                            player.transform.position += deltaDistance;
                        }
                        else
                        {
                            player.transform.position = target;
                            mSwitchSpeed[i] = Vector3.zero;
                            ++finished;
                        }
                    }
                    else
                    {
                        ++finished;
                    }

                    // The pet follows every frame, including for dancers that have already
                    // stopped.
                    Pet pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
                    if (pet != null)
                    {
                        if (m_bAfterSelect)
                        {
                            if (player.RoleAttr.IsBoy)
                            {
                                pet.SetPetPosition(player.transform.position + GlobalDef.PET_STAGE_POSITION_OFFSET_HBBOY);
                            }
                            else
                            {
                                pet.SetPetPosition(player.transform.position + GlobalDef.PET_STAGE_POSITION_OFFSET_HBGIRL);
                            }
                        }
                        else
                        {
                            pet.SetPetPosition(player.transform.position + GlobalDef.PET_STAGE_POSITION_OFFSET);
                        }
                    }
                }
            }

            // A dancer counts as finished once it has stopped, so the callback fires once all of
            // them stand on their points.
            if (finished >= RoomData.DancerCount())
            {
                // invoke onFinished
                if (onFinished != null)
                {
                    // The callback is cleared before it is invoked, so it fires once, and the
                    // callback itself may register a new one.
                    OnFinished callback = onFinished;
                    onFinished = null;
                    callback.Invoke();
                }
            }
        }
    }
}
