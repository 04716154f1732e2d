using UnityEngine;

/// <summary>
/// An item that an ItemCache reuses. m_HasInit tells whether its one-time setup has run, so a
/// reused item is not set up again.
/// </summary>
public class CacheItemBase : MonoBehaviour
{
    protected bool m_HasInit = false;

    public bool HasInit()
    {
        return m_HasInit;
    }
}
