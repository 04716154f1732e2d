using UnityEngine;

/// <summary>
/// Where a role's pet stands, as an offset from the role: beside it in the world and the scenes,
/// a little ahead of it on a dance stage, and on the outer side of each of a heart beat couple.
/// </summary>
public static class GlobalDef
{
    public static readonly Vector3 PET_POSITION_OFFSET = new Vector3(0.6f, 0f, 0.3f);
    public static readonly Vector3 PET_STAGE_POSITION_OFFSET = new Vector3(0.7f, 0f, -0.4f);
    public static readonly Vector3 PET_STAGE_POSITION_OFFSET_HBBOY = new Vector3(-0.7f, 0f, -0.4f);
    public static readonly Vector3 PET_STAGE_POSITION_OFFSET_HBGIRL = new Vector3(0.7f, 0f, -0.4f);
}
