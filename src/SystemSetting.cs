using PrideLor.Client.Common;

/// <summary>
/// The game's own settings from config/SystemSetting.ini (whether to keep a log file, the dance
/// modes' timing constants), read on first use; an entry missing from the file takes its default.
/// </summary>
public class SystemSetting
{
    private static XQIni s_Ini = null;

    private static XQIni Ini
    {
        get
        {
            if (s_Ini == null)
            {
                s_Ini = new XQIni();
                s_Ini.LoadIni(GlobalValue.s_ConfDir + "SystemSetting.ini", false, false);
            }
            return s_Ini;
        }
    }

    /// <summary>
    /// How many empty rounds in a row make a match hide its board and adjust.
    /// </summary>
    public static int AdjustRound
    {
        get { return Ini.GetInt("Match", "AdjustRound", 2); }
    }

    public static bool IsLogFile()
    {
        return Ini.GetInt("System", "LogFile", 0) != 0;
    }

    /// <summary>
    /// Seconds added to a super-osu ring's time for a perfect hit.
    /// </summary>
    public static float Model3PerfectOffset()
    {
        return Ini.GetInt("Match", "Model3PerfectOffsetMs", 0) / 1000f;
    }

    /// <summary>
    /// How many times its final size an osu ring starts at.
    /// </summary>
    public static float Model3MaxRingSize()
    {
        return Ini.GetInt("Match", "Model3MaxRingSizePercent", 300) / 100f;
    }
}
