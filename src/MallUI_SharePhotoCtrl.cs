/*
 * Holds the scene references used to take the mall share photo: a background texture loaded by
 * name through ExtraLoader, the camera that takes the photo, and two dock transforms whose world
 * positions mark the top-left and bottom-right corners for the role camera. InitSharePhoto is a
 * coroutine that must run before the background shows. ReleaseBGTexture clears the texture and
 * releases it from the loader.
 */
using PrideLor.Client.Loader;
using UnityEngine;

public class MallUI_SharePhotoCtrl : MonoBehaviour
{
    [SerializeField]
    UITexture m_BGTexture;

    [SerializeField]
    Camera m_SharePhotoCamera;

    [SerializeField]
    Transform m_RoleCameTLDock;

    [SerializeField]
    Transform m_RoleCamBRDock;

    string mstrBGName = "huiguniangzhiye";

    public void ReleaseBGTexture()
    {
        m_BGTexture.mainTexture = null;
        ExtraLoader.ReleaseLoadingTexture(mstrBGName);
    }

    public System.Collections.IEnumerator InitSharePhoto()
    {
        NewPlayer mainPlayer = NewPlayer.MainPlayer;
        // Without a main player nothing is loaded and the background stays as it was.
        if (mainPlayer != null)
        {
            System.Collections.IEnumerator itor = ExtraLoader.LoadLoadingTexture(mstrBGName);
            // Drives the loader to completion, yielding one frame per step, and the texture is
            // read only after it has finished.
            while (itor.MoveNext())
            {
                yield return null;
            }
            Texture tex = ExtraLoader.GetLoadingTexture(mstrBGName);
            if (tex != null)
            {
                m_BGTexture.mainTexture = tex;
            }
       }
       
    }

    public Camera GetSharePhotoCamera()
    {
        return m_SharePhotoCamera;
    }

    public Vector3 GetRoleCamTopLeftDock()
    {
        return m_RoleCameTLDock.position;
    }

    public Vector3 GetRoleCamBottomRightDock()
    {
        return m_RoleCamBRDock.position;
    }

}
