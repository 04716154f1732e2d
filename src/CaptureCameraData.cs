/*
 * Renders one or more cameras into a shared temporary render target, copies the result into a
 * CPU-side texture, and turns it to the requested orientation. The result is stored in the
 * inherited texture field, together with a timestamped file name and the capture directory. The
 * single-camera overload wraps its camera in a list and forwards it. The list overload first
 * renders a throwaway empty camera. It then sorts the cameras by ascending depth and renders each
 * one into the same target before reading the pixels back. ReleaseTexture frees the texture that a
 * capture produced.
 */
using System.Collections.Generic;
using UnityEngine;

public class CaptureCameraData : CaptureDataBase {
    /// <summary>
    /// Set at the very start of every CaptureCamera call, before the null check, so it changes even
    /// when that call returns null; GetOrientation reports it.
    /// </summary>
    private TextureOrientation m_Orientation;

    public override TextureOrientation GetOrientation() {
        return this.m_Orientation;
    }

    public void ReleaseTexture() {
        // Setting the field to null after Destroy makes a second call do nothing.
        if (((this.m_Texture != null)) == true) {
            Object.Destroy(this.m_Texture);
            this.m_Texture = null;
        }
    }

    public CaptureCameraData CaptureCamera(Camera cam, int width, int height, TextureOrientation orientation) {
        List<Camera> cams = new List<Camera>();
        cams.Add(cam);
        return this.CaptureCamera(cams, width, height, orientation);
    }

    /// <summary>
    /// Returns this so calls can be chained, or null when the list is null. The list passed in is
    /// reordered in place by the depth sort.
    /// </summary>
    public CaptureCameraData CaptureCamera(List<Camera> cams, int width, int height, TextureOrientation orientation) {
        int i;
        this.m_Orientation = orientation;
        if ((cams == null) == true) {
            Debug.LogWarning("Capture camera can not be null.Please check it.");
            return null;
        }
        // Renders a camera that draws no layers into a screen-sized target and discards it, before
        // any capture camera renders.
        RenderEmptyCamera();
        // Lower depth renders first, so a higher-depth camera draws over what earlier cameras left
        // in the shared target, according to its clear flags.
        cams = SortCameraByDepth(cams);
        // 0x18 is the depth-buffer bit count passed to GetTemporary, giving 24 bits.
        RenderTexture temporary = RenderTexture.GetTemporary(width, height, 0x18);
        // ReadPixels reads from RenderTexture.active, so the target must stay active until the
        // read below.
        RenderTexture.active = temporary;
        int count = cams.Count;
        #region for(i = 0; (i < count); i++)
        for (i = 0; i < count; i++) {
            Camera cam = cams[i];
            cam.targetTexture = temporary;
            cam.Render();
        }
        #endregion
        // RGB24 drops alpha, and false means no mipmaps.
        Texture2D captured = new Texture2D(width, height, TextureFormat.RGB24, false);
        captured.ReadPixels(new Rect(0f, 0f, width, height), 0, 0, false);
        #region for(i = 0; (i < count); i++)
        // Clears each camera's target so it renders to the screen again.
        for (i = 0; i < count; i++) {
            Camera camera = cams[i];
            camera.targetTexture = null;
        }
        #endregion
        RenderTexture.active = null;
        temporary.Release();
        RenderTexture.ReleaseTemporary(temporary);
        // LeftHorizontal keeps the pixels as read and reuses the read texture itself, which is why
        // only the other branches destroy it.
        if (orientation == TextureOrientation.LeftHorizontal) {
            this.m_Texture = captured;
            this.m_Texture.Apply();
        } else if (orientation == TextureOrientation.RightHorizontal) {
            this.m_Texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            #region for(i = 0; (i < width); i++)
            for (i = 0; i < width; i++) {
                int y;
                #region for(y = 0; (y < height); y++)
                for (y = 0; y < height; y++) {
                    // Turns the image by 180 degrees: pixel (i,y) moves to (width-1-i,
                    // height-1-y). With width 4 and height 3, (0,0) goes to (3,2).
                    this.m_Texture.SetPixel((width - i) - 1, (height - y) - 1, captured.GetPixel(i, y));
                }
                #endregion
            }
            #endregion
            this.m_Texture.Apply();
            Object.Destroy(captured);
        } else if (orientation == TextureOrientation.UpVertical) {
            // The width and height swap for both vertical cases; a 4x3 capture becomes a 3x4
            // texture.
            this.m_Texture = new Texture2D(height, width, TextureFormat.RGB24, false);
            #region for(i = 0; (i < width); i++)
            for (i = 0; i < width; i++) {
                // Copies source column i, which holds height pixels, into destination row
                // width-1-i; with width 4, column 0 becomes row 3.
                this.m_Texture.SetPixels(0, (width - i) - 1, height, 1, captured.GetPixels(i, 0, 1, height));
            }
            #endregion
            this.m_Texture.Apply();
            Object.Destroy(captured);
        } else if (orientation == TextureOrientation.DownVertical) {
            this.m_Texture = new Texture2D(height, width, TextureFormat.RGB24, false);
            #region for(i = 0; (i < width); i++)
            for (i = 0; i < width; i++) {
                int y;
                #region for(y = 0; (y < height); y++)
                for (y = 0; y < height; y++) {
                    // Pixel (i,y) moves to (height-1-y, i); with height 3, (0,0) goes to (2,0) and
                    // (0,2) goes to (0,0).
                    this.m_Texture.SetPixel((height - y) - 1, i, captured.GetPixel(i, y));
                }
                #endregion
            }
            #endregion
            this.m_Texture.Apply();
            Object.Destroy(captured);
        } else {
            // On this path m_Texture keeps whatever value it had, and the method still returns
            // this.
            Debug.LogError("Capture camera texture failed.Unknown TextureOrientation=" + orientation);
        }
        // The name has one-second resolution, so two captures within the same second get the same
        // name.
        this.m_FileName = "LWTS_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png";
        this.m_AbsoluteParentPath = GlobalFunc.GetCaptureAbsoluteDir();
        return this;
    }

    /// <summary>
    /// Exchange sort by ascending depth, done in place and in O(n²). Cameras with equal depth are
    /// never swapped. A null list comes back as null.
    /// </summary>
    private static List<Camera> SortCameraByDepth(List<Camera> cams) {
        int i;
        if ((cams != null) == true) {
            int count = cams.Count;
            Camera camera = null;
            #region for(i = 0; (i < count); i++)
            for (i = 0; i < count; i++) {
                int j;
                #region for(j = i + 1; (j < count); j++)
                for (j = i + 1; j < count; j++) {
                    if ((cams[i].depth > cams[j].depth) == true) {
                        camera = cams[i];
                        cams[i] = cams[j];
                        cams[j] = camera;
                    }
                }
                #endregion
            }
            #endregion
        }
        return cams;
    }

    /// <summary>
    /// A culling mask of 0 renders no layers, and a depth of -100 sorts this camera below the
    /// others. Object.Destroy removes the temporary GameObject at the end of the frame.
    /// </summary>
    private static void RenderEmptyCamera() {
        GameObject target = new GameObject();
        target.name = "EmptyCamera";
        Camera camera = target.AddComponent<Camera>();
        camera.clearFlags = CameraClearFlags.Skybox;
        camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
        camera.cullingMask = 0;
        camera.depth = -100f;
        RenderTexture temporary = RenderTexture.GetTemporary(Screen.width, Screen.height, 0x18);
        RenderTexture.active = temporary;
        camera.targetTexture = temporary;
        camera.Render();
        camera.targetTexture = null;
        RenderTexture.active = null;
        temporary.Release();
        RenderTexture.ReleaseTemporary(temporary);
        Object.Destroy(target);
    }
}
