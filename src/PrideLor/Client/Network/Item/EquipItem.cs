namespace PrideLor.Client.Network.Item
{
    /// <summary>
    /// The equip slots of a change-equip message, one per cloth position.
    /// </summary>
    public enum EquipItem
    {
        EQUIPMAX = PrideLor.Client.Common.ItemCloth_Type.ItemCloth_Type_MaxCount,
    }
}
