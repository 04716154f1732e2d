using PrideLor.Client.Common;

/// <summary>
/// The guide of a dance mode: the window that teaches it.
/// </summary>
public class ModeGuideBase
{
    private SongMode m_Mode;
    private UIFlag m_GuideFlag;

    public ModeGuideBase(SongMode mode, UIFlag guideFlag)
    {
        m_Mode = mode;
        m_GuideFlag = guideFlag;
    }

    public SongMode Mode
    {
        get { return m_Mode; }
    }

    public UIFlag GuideFlag
    {
        get { return m_GuideFlag; }
    }
}

/// <summary>
/// The guide of each mode that has one; null for a mode without a guide.
/// </summary>
public class ModeGuideFactory
{
    public static ModeGuideBase Create(SongMode mode)
    {
        switch (mode)
        {
            case SongMode.Tradition: return new ModeGuideBase(mode, UIFlag.UI_Guide);
            case SongMode.Osu: return new ModeGuideBase(mode, UIFlag.UI_GuideOsu);
            case SongMode.Rhythm: return new ModeGuideBase(mode, UIFlag.UI_GuideRhythm);
            case SongMode.Audition: return new ModeGuideBase(mode, UIFlag.UI_GuideAudition);
            case SongMode.Rainbow: return new ModeGuideBase(mode, UIFlag.UI_GuideRainbow);
            case SongMode.SuperOsu: return new ModeGuideBase(mode, UIFlag.UI_GuideSuperOsu);
        }
        return null;
    }
}
