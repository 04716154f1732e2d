using UnityEngine;

/// <summary>
/// A scene's shared event device (the merry-go-round, the swing, the undersea boat), found by its
/// event id.
/// </summary>
public class SceneEventItem : MonoBehaviour
{
    [SerializeField]
    private int m_nEventID = 0;

    public int EventID
    {
        get { return m_nEventID; }
    }
}
