// 舞团职位等级
public enum PositionLev
{
    /// <summary>
    /// Values rise from 0 to 4 in order from JuniorMem to Leader.
    /// </summary>
    JuniorMem = 0,
    SeniorMem = 1,
    Operater = 2,
    ViceLeader = 3,
    Leader = 4,
}
