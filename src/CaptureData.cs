/*
 * Captures the whole screen into a texture through one lazily created shared instance, driven by a
 * coroutine on the main game object. CaptureImage stores the callbacks and the next UI flag, then
 * starts ToCapture. ToCapture calls the start callback, waits one frame, names the file, waits for
 * the end of the frame to read the screen, and calls the end callback one frame later. New
 * requests are refused only while m_bInProc is set, which runs from the file naming through the
 * pixel read.
 */
using System.Collections;
using UnityEngine;

public class CaptureData : CaptureDataBase {
    public byte[] m_Bytes;
    public string m_RelativePath;
    private static CaptureData s_CaptureData = null;

    private static CaptureData capturedata {
        get {
            if ((s_CaptureData == null) == true) {
                s_CaptureData = new CaptureData();
            }
            return s_CaptureData;
        }
    }

    /// <summary>
    /// Unlike the base ReleaseImage, this ignores m_bInProc and always clears the name and the
    /// bytes.
    /// </summary>
    public void ReleaseImageAll() {
        this.m_FileName = string.Empty;
        this.m_Bytes = null;
        Texture2D texture = this.m_Texture;
        if (((texture != null)) == true) {
            this.m_Texture = null;
            Object.Destroy(texture);
        }
    }

    public static void CaptureImage(CaptureCallback startCb, CaptureCallback endCb, UIFlag nextToUI) {
        if (capturedata.m_bInProc != true) {
            capturedata.m_StartCallback = startCb;
            capturedata.m_EndCallback = endCb;
            capturedata.m_NextShowUI = nextToUI;
            MainGame.maingame.StartCoroutine(capturedata.ToCapture());
        }
    }

    private IEnumerator ToCapture() {
        if (this.m_StartCallback != null) {
            this.m_StartCallback(this);
            // Each callback is cleared after it runs, so it fires once per request.
            this.m_StartCallback = null;
        }
        yield return null;
        this.m_bInProc = true;
        this.m_FileName = "LWTS_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png";
        this.m_RelativePath = GlobalFunc.GetCaptureRelativeDir() + this.m_FileName;
        this.m_AbsoluteParentPath = GlobalFunc.GetCaptureAbsoluteDir();
        // Screen pixels are only complete after rendering, so the read waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame();
        this.m_Texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // The final true recalculates the mipmaps that were enabled for this texture on the
        // previous line.
        this.m_Texture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, true);
        PhotoCaptureControl.ShowPhotoEffect();
        this.m_Texture.Apply();
        this.m_bInProc = false;
        yield return null;
        if (this.m_EndCallback != null) {
            this.m_EndCallback(this);
            this.m_EndCallback = null;
        }
    }
}
