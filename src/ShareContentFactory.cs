/*
 * Maps each ShareUIFlag to the IShareContent that builds share text for it, stored in a lazily
 * created static instance. The first access creates the instance and registers providers for None,
 * Mall and Studio. A lookup for a flag with no provider falls back to the None entry.
 */
using System.Collections.Generic;

using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Activity;


public class ShareContentFactory
{
    Dictionary<ShareUIFlag, IShareContent> m_DicShareContent = new Dictionary<ShareUIFlag, IShareContent>();

    static ShareContentFactory m_ShareContentInstance = null;

    public void AddShareContent(ShareUIFlag flag,IShareContent content)
    {
        // Adding the key first and then assigning means a repeated flag replaces its earlier
        // provider instead of throwing.
        if (!m_DicShareContent.ContainsKey(flag))
        {
            m_DicShareContent.Add(flag, null);
        }

        m_DicShareContent[flag] = content;
    }

    public IShareContent GetContent(ShareUIFlag flag)
    {
        if (m_DicShareContent.ContainsKey(flag))
        {
            return m_DicShareContent[flag];
        }

        // The fallback needs a None entry; without one this indexer throws KeyNotFoundException.
        return m_DicShareContent[ShareUIFlag.None];
    }

    private static ShareContentFactory ShareContentInstance
    {
        get
        {
            if (m_ShareContentInstance == null)
            {
                m_ShareContentInstance = new ShareContentFactory();  
                // AddShare reads ShareContentInstance again, but the field is already set, so no
                // second instance is created; a later call to AddShare just replaces the three
                // providers.
                AddShare();
            }
            return m_ShareContentInstance;
        }
    }

    public static void AddShare()
    {
        ShareContentInstance.AddShareContent(ShareUIFlag.None,new SocialShareContent());
        ShareContentInstance.AddShareContent(ShareUIFlag.Mall, new MallShareContent());
        ShareContentInstance.AddShareContent(ShareUIFlag.Studio, new StudioShareContent());
    }

    public static IShareContent GetShareContent(ShareUIFlag flag)
    {
        return ShareContentInstance.GetContent(flag);
    }


}
