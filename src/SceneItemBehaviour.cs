using UnityEngine;

/// <summary>
/// What a scene device does with the player who uses it: where the player goes, the animations a
/// boy and a girl play there (alone, or by relation with the partner), and its love effects.
/// </summary>
public class SceneItemBehaviour : MonoBehaviour
{
    [SerializeField]
    private BehaviourID m_BehaviourID = BehaviourID.None;
    [SerializeField]
    private BehaviourUIType m_BehaviourUIType = BehaviourUIType.None;
    [SerializeField]
    private Transform m_PlayerMoveTo = null;
    [SerializeField]
    private string m_BoyAnimation = string.Empty;
    [SerializeField]
    private string m_GirlAnimation = string.Empty;
    // By relation (AmusePartnerType): none, lover, couple.
    [SerializeField]
    private string[] m_BoyCoupleAnimation = new string[3];
    [SerializeField]
    private string[] m_GirlCoupleAnimation = new string[3];
    // By action state (AmuseActionState) and relation: index state * 3 + relation; an empty one
    // falls back to the relation's own.
    [SerializeField]
    private string[] m_BoyStateCoupleAnimation = new string[9];
    [SerializeField]
    private string[] m_GirlStateCoupleAnimation = new string[9];
    [SerializeField]
    private ParticleSystem m_ExpressLoveEffect = null;
    [SerializeField]
    private ParticleSystem m_ShowLoveEffect = null;

    public BehaviourID BehaviourID { get { return m_BehaviourID; } }
    public BehaviourUIType BehaviourUIType { get { return m_BehaviourUIType; } }

    public Transform GetPlayerMoveToTrans()
    {
        return m_PlayerMoveTo != null ? m_PlayerMoveTo : transform;
    }

    public string GetBoyAnimation()
    {
        return m_BoyAnimation;
    }

    public string GetGirlAnimation()
    {
        return m_GirlAnimation;
    }

    public string GetBoyCoupleAnimation(byte relationType)
    {
        return relationType < m_BoyCoupleAnimation.Length ? m_BoyCoupleAnimation[relationType] : string.Empty;
    }

    public string GetGirlCoupleAnimation(byte relationType)
    {
        return relationType < m_GirlCoupleAnimation.Length ? m_GirlCoupleAnimation[relationType] : string.Empty;
    }

    public string GetBoyCoupleAnimation(byte relationType, byte state)
    {
        return StateAnimation(m_BoyStateCoupleAnimation, relationType, state, GetBoyCoupleAnimation(relationType));
    }

    public string GetGirlCoupleAnimation(byte relationType, byte state)
    {
        return StateAnimation(m_GirlStateCoupleAnimation, relationType, state, GetGirlCoupleAnimation(relationType));
    }

    private static string StateAnimation(string[] anis, byte relationType, byte state, string fallback)
    {
        int index = state * 3 + relationType;
        if (anis != null && index < anis.Length && !string.IsNullOrEmpty(anis[index]))
        {
            return anis[index];
        }
        return fallback;
    }

    public ParticleSystem GetExpressLoveEffect()
    {
        return m_ExpressLoveEffect;
    }

    public ParticleSystem GetShowLoveEffect()
    {
        return m_ShowLoveEffect;
    }
}
