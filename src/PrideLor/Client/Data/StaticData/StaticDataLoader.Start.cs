namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// The start's calls (MainGame): the tables of the app folder's static data directory.
    /// </summary>
    public static partial class StaticDataLoader
    {
        public static bool LoadRequiredData()
        {
            return LoadRequiredData(GlobalValue.s_StaDataDir);
        }

        public static bool LoadClientData()
        {
            return LoadClientData(GlobalValue.s_StaDataDir);
        }
    }
}
