namespace PrideLor.Client.Network.Pet
{
    /// <summary>
    /// Results of training a pet's skill and of resetting its skills; OK is 0 as in the other pet results.
    /// </summary>
    public enum ePetTrainingSkillRes
    {
        ePTSRS_OK = 0,
    }

    public enum ePetResetSkillRes
    {
        ePRSRS_OK = 0,
    }
}
