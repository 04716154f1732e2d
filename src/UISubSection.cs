// UI子区域
public enum UISubSection
{   
    UI_Texture = 0,
    UI_Sound = 1,
    /// <summary>
    /// Max is 2, one past UI_Sound, the count of sub-sections.
    /// </summary>
    Max
};
