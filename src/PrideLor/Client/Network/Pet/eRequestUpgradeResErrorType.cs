namespace PrideLor.Client.Network.Pet
{
    /// <summary>
    /// GameMsg_S2C_RequestUpgradeRes.m_nErrorType: OK (0) the pet was upgraded (the reply then
    /// carries the cost and the new pet); the others say why not.
    /// </summary>
    public enum eRequestUpgradeResErrorType : byte
    {
        OK = 0,
        PetNotExist = 1,
        MaxQuality = 2,
        ItemNotEnough = 3,
        MoneyNotEnough = 4,
        Failed = 5,
    }
}
