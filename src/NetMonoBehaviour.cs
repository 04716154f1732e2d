using UnityEngine;
using PrideLor.Client.Network;

/// <summary>
/// A script that takes messages: NetObserver holds its processors from first use until the
/// object is destroyed. Subclasses extend OnEnableEx/OnDisableEx/OnDestroyEx, calling the base.
/// </summary>
public class NetMonoBehaviour : MonoBehaviour
{
    [System.NonSerialized]
    private NetMsgObserver m_NetObserver = null;

    protected NetMsgObserver NetObserver
    {
        get
        {
            if (m_NetObserver == null)
            {
                m_NetObserver = new NetMsgObserver();
            }
            return m_NetObserver;
        }
    }

    void OnEnable()
    {
        OnEnableEx();
    }

    void OnDisable()
    {
        OnDisableEx();
    }

    void OnDestroy()
    {
        OnDestroyEx();
    }

    public virtual void OnEnableEx()
    {
    }

    public virtual void OnDisableEx()
    {
    }

    public virtual void OnDestroyEx()
    {
        if (m_NetObserver != null)
        {
            m_NetObserver.Release();
            m_NetObserver = null;
        }
    }
}
