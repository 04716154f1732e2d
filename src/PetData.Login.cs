using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Network.Pet;

// PetData's part that reads the login answer, apart so that the rest builds without it.
public static partial class PetData
{
    /// <summary>
    /// The pet settings in the create-role answer (the "Pet" buffer, laid out as
    /// GameMsg_S2C_SyncPetCommonInfo), and how far the pet guide went (the "PetGuide" buffer).
    /// </summary>
    public static void SerializePetCommonInfo(GameMsg_S2C_CreateRoleSuc msg)
    {
        PetGuideData.SerializePetGuideStep(msg.GetPacketBuffer("PetGuide"));

        NetReadBuffer buffer = msg.GetPacketBuffer("Pet");
        if (buffer == null)
        {
            return;
        }

        GameMsg_S2C_SyncPetCommonInfo info = new GameMsg_S2C_SyncPetCommonInfo();
        info.doDecode(buffer);
        m_nPetGridCount = info.m_nPetGridCount;
        m_nPetGridMaxCount = info.m_nPetGridMaxCount;
        m_nPetGridMaxUnlockCount = info.m_nPetGridMaxUnlockCount;
        m_nPetGridUnlockMoneyType = info.m_nPetGridUnlockMoneyType;
        m_nPetGridUnlockMoneyCount = info.m_nPetGridUnlockMoneyCount;
        m_nPetChangeNameMoneyType = info.m_nPetChangeNameMoneyType;
        m_nPetCHangeNameMoneyCount = info.m_nPetCHangeNameMoneyCount;
        m_strPetSkillRule = info.m_strPetSkillRule;
        s_ListFeedExpID = info.m_ListFeedExpID;
        s_ListFeedEnduranceID = info.m_ListFeedEnduranceID;
        m_PetInfoCurrentCarry = info.m_PetInfoCurrentCarry;
    }
}
