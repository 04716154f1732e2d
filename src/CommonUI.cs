/*
 * Holds shared UI atlases and title, chat bubble and light components on one object that survives
 * scene loads, and exposes several of them through static getters backed by a single static
 * instance. Awake stores the instance and marks it DontDestroyOnLoad, OnDestroy clears it, and
 * Start copies the title and bubble references into GlobalValue statics for code that reads them
 * from there.
 */
using UnityEngine;
using PrideLor.Client.Common;

public class CommonUI : MonoBehaviour
{
    [SerializeField]
    private PlayerTitle m_PlayerTitle = null;
    [SerializeField]
    private PetTitle m_PetTitle = null;
    [SerializeField]
    private ChatBubble m_ChatBubble = null;
    [SerializeField]
    private PetChatBubble m_PetChatBubble = null;
    [SerializeField]
    private PetUILight m_PetUILight = null;
    [SerializeField]
    private UIAtlas m_AtlasTexture1 = null;
    [SerializeField]
    private UIAtlas m_AtlasTexture2 = null;
    [SerializeField]
    private UIAtlas m_AtlasTexture3 = null;
    [SerializeField]
    private UIAtlas m_AtlasTexture4 = null;
    [SerializeField]
    private UIAtlas m_AtlasCommonUIPic = null;

    //==============================================================================
    private static CommonUI mInstance = null;

    //============================公共小资源图集====================================
    public static UIAtlas AtlasCommonUIPic
    {
        get
        {
            // Every getter returns null before Awake has run and after the instance is destroyed,
            // so callers must check the result.
            if (mInstance != null)
            {
                return mInstance.m_AtlasCommonUIPic;
            }

            return null;
        }
    }

    //================================图集========================================
    public static UIAtlas AtlasTexture1
    {
        get
        {
            if (mInstance != null)
            {
                return mInstance.m_AtlasTexture1;
            }

            return null;
        }
    }

    public static UIAtlas AtlasTexture2
    {
        get
        {
            if (mInstance != null)
            {
                return mInstance.m_AtlasTexture2;
            }

            return null;
        }
    }

    public static UIAtlas AtlasTexture3
    {
        get
        {
            if (mInstance != null)
            {
                return mInstance.m_AtlasTexture3;
            }

            return null;
        }
    }

    public static UIAtlas AtlasTexture4
    {
        get
        {
            if (mInstance != null)
            {
                return mInstance.m_AtlasTexture4;
            }

            return null;
        }
    }

    public static PetUILight PetLight
    {
        get
        {
            if (mInstance != null)
            {
                return mInstance.m_PetUILight;
            }

            return null;
        }
    }

    private void Awake()
    {
        // If more than one CommonUI wakes, the last one to run Awake is what the getters read.
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }
    
    private void OnDestroy()
    {
        // Clearing the static stops the getters from handing out references from a destroyed
        // object.
        mInstance = null;
    }

    private void Start()
    {
        // Done in Start, which runs after every Awake, so these GlobalValue fields are not set by
        // this object before its first active frame.
        GlobalValue.s_PlayerTitle = m_PlayerTitle;
        GlobalValue.s_PetTitle = m_PetTitle;
        GlobalValue.s_ChatBubble = m_ChatBubble;
        GlobalValue.s_PetChatBubble = m_PetChatBubble;
    }
}
