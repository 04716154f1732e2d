/// <summary>
/// Bundles a player, a scene item, a partner type, a duration, an action state and a completion
/// callback with its data.
/// </summary>
public class SceneBehaviourParam {
    public NewPlayer m_Player;
    public SceneItem m_SceneItem;
    public byte m_PartnerType;
    public float m_Duration;
    public AmuseActionState m_ActionState;
    public OnFinished m_OnFinish;
    public object m_FinishData;

    public delegate void OnFinished(object o);
}
