/*
 * Holds the state shared by screen and camera captures: the texture, its save directory and name,
 * the UI to show next, the share content and target, and the in-progress flag with the start and
 * end callbacks that subclasses drive. ReleaseImage frees the texture and clears the name only
 * when no capture is running. DestroyImage frees the texture regardless and leaves the name
 * untouched.
 */
using PrideLor.Client.Common;
using UnityEngine;

public class CaptureDataBase {
    public Texture2D m_Texture;
    public string m_AbsoluteParentPath;
    public string m_FileName;
    public UIFlag m_NextShowUI;
    public string m_ShareContent;
    public ShareUIFlag m_ShareUI;
    protected bool m_bInProc;
    protected CaptureCallback m_StartCallback;
    protected CaptureCallback m_EndCallback;

    public virtual TextureOrientation GetOrientation() {
        return TextureOrientation.LeftHorizontal;
    }

    public void ReleaseImage() {
        if (this.m_bInProc == false) {
            Texture2D texture = this.m_Texture;
            if (((texture != null)) == true) {
                this.m_FileName = string.Empty;
                this.m_Texture = null;
                Object.Destroy(texture);
            }
        }
    }

    public void DestroyImage() {
        Texture2D texture = this.m_Texture;
        if (((texture != null)) == true) {
            this.m_Texture = null;
            Object.Destroy(texture);
        }
    }

    public enum TextureOrientation {
        LeftHorizontal,
        RightHorizontal,
        UpVertical,
        DownVertical
    }

    public delegate void CaptureCallback(CaptureDataBase data);
}
