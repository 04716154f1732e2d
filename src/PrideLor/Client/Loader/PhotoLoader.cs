/*
 * Moves player photos between an HTTP servlet and local files and keeps loaded textures in a
 * static, reference-counted cache. Upload and download coroutines share the instance's m_WWW,
 * m_Progress and m_ErrorMsg fields, so one instance tracks one transfer at a time; the ErrorMsg
 * properties turn those fields into message keys. A successful download writes the bytes under
 * m_AssetDir, and LoadTextureLocal reads the file back through m_AssetWWWDir into
 * m_LocalTextureDic. Every load must be balanced by ReleaseLocalTexture, and InitPhotoLoader has
 * to set both directories before any of this.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using PrideLor.Client.Common;

namespace PrideLor.Client.Loader
{
	public class PhotoLoader 
	{
        /// <summary>
        /// Keyed by "roleId_type"; for example, role 42 with a type whose byte value is 1 gives
        /// "42_1". The dictionary is shared by all instances.
        /// </summary>
        static Dictionary<string, PhotoInfo> m_LocalTextureDic = new Dictionary<string, PhotoInfo>();
        /// <summary>
        /// File-system folder where photos are written, checked and deleted as roleId_type.lwp.
        /// </summary>
        private static string m_AssetDir = string.Empty;
        private static string m_AssetWWWDir = string.Empty;

        private string m_ErrorMsg = string.Empty;

        /// <summary>
        /// Gives "Upload_Error" when the request failed, otherwise "Upload_Error_Data" when
        /// m_Progress is 0, which happens after a false RESULT and also before any transfer has
        /// started.
        /// </summary>
        public string ErrorMsgUpload
        {
            get
            {
                string loginInfo = string.Empty;
                if (!string.IsNullOrEmpty(m_ErrorMsg))
                {
                    loginInfo = "Upload_Error";
                }
                else if (m_Progress == 0)
                {
                    loginInfo = "Upload_Error_Data";
                }

                return loginInfo;
            }
        }

        /// <summary>
        /// Unlike the upload check, progress is ignored, so a false RESULT from the server gives no
        /// key.
        /// </summary>
        public string ErrorMsgDownload
        {
            get
            {
                string loginInfo = string.Empty;
                if (!string.IsNullOrEmpty(m_ErrorMsg))
                {
                    loginInfo = "Download_Error";
                }
                return loginInfo;
            }
        }

        /// <summary>
        /// Rough percentage driven by frame counts rather than bytes sent; 0 marks failure and 100
        /// a finished exchange with the server.
        /// </summary>
        public float m_Progress;

        /// <summary>
        /// Current request; cleared to null once its result has been read.
        /// </summary>
        private WWW m_WWW;
        
        public static void InitPhotoLoader(string assetDir, string assetWWWDir)
        {
            m_AssetDir = assetDir;
            m_AssetWWWDir = assetWWWDir;
        }

        /// <summary>
        /// Sends the photo bytes in a multipart form field, with role, type, digest and server id
        /// as query string parameters.
        /// </summary>
        public IEnumerator UplaodPhoto(uint roleId, PhotoType photoType, string textureMD5, byte[] b, string uploadIP, int uploadPort, string serverId)
        {
            m_Progress = 10f;
            string path = "http://" + uploadIP + ":" + uploadPort + "/AndroidServer/servlet/HttpServlet" + "?roleId=" + roleId + "&textureType=" + (byte)photoType + "&textureMD5=" + textureMD5 + "&serverid=" + serverId;
            WWWForm form = new WWWForm();
            form.AddBinaryData("textureBytes", b);
            m_Progress = 12f;
            using (m_WWW = new WWW(path, form))
            {
                while (m_WWW != null && !m_WWW.isDone)
                {
                    // Climbs one point per frame from 12 and stops at 85, so a long request shows
                    // 85 until it ends.
                    if (m_Progress < 85)
                    {
                        m_Progress ++;
                    }

                    yield return null;
                }

                if (m_WWW != null)
                {
                    m_ErrorMsg = m_WWW.error;
                    if (m_WWW.error == null)
                    {
                        // Raises progress by one point, up to 90, for each frame in which the
                        // reported upload progress is still below 1.
                        while (m_WWW != null && m_WWW.uploadProgress < 1)
                        {
                            if (m_Progress < 90)
                            {
                                m_Progress += 1;
                            }

                            yield return null;
                        }
                        Dictionary<string, string> resp = m_WWW.responseHeaders;

                        // Without a RESULT header m_Progress keeps its last value, neither 0 nor
                        // 100, and no error key results.
                        if (resp.ContainsKey("RESULT"))
                        {
                            // bool.Parse accepts only "True" or "False", ignoring case, and throws
                            // on any other header value.
                            bool res = bool.Parse(resp["RESULT"]);
                            if (res)
                            {
                                m_Progress = 100;
                            }
                            else
                            {
                                m_Progress = 0;
                                Debug.Log("Upload failed." + m_WWW.url);
                            }
                        }
                    }
                    else
                    {
                        m_Progress = 0;
                        Debug.LogError("Upload failed.error=" + m_WWW.error);
                    }

                    m_WWW.Dispose();
                    m_WWW = null;
                }
                else
                {
                    m_Progress = 0;
                    Debug.Log("www is null." + roleId);
                }
            }
        }

        /// <summary>
        /// Posts all request parameters as form fields; the response body is what gets saved as the
        /// photo.
        /// </summary>
        public IEnumerator DownloadPhoto(uint roleId, PhotoType photoType, string textureMD5, string downloadIP, int downloadPort, string serverId)
        {
            // Used only in the log message when the request object is missing.
            string imageName = roleId + "_" + (byte)photoType;
            m_Progress = 10;
            string path = "http://" + downloadIP + ":" + downloadPort + "/AndroidServer/servlet/HttpDownLoadServlet";
            WWWForm form = new WWWForm();
            form.AddField("roleId", roleId.ToString());
            form.AddField("textureType", (byte)photoType);
            form.AddField("textureMD5", textureMD5);
            form.AddField("serverid",serverId);
            using (m_WWW = new WWW(path, form))
            {
                m_Progress = 12;

                // Progress climbs one point per frame from 12 and holds at 90 until the request
                // finishes.
                while (m_WWW != null && !m_WWW.isDone)
                {
                    if (m_Progress < 90)
                    {
                        m_Progress++;
                    }

                    yield return null;
                }

                if (m_WWW != null)
                {
                    m_ErrorMsg = m_WWW.error;
                    if (m_WWW.error == null)
                    {
                        Dictionary<string, string> resp = m_WWW.responseHeaders;

                        if (resp.ContainsKey("RESULT"))
                        {

                            bool res = bool.Parse(resp["RESULT"]);
                            // True saves the body to disk, and false deletes any existing local
                            // copy. Both reach 100, so 100 means the server answered, not that a
                            // photo exists.
                            if (res)
                            {
                                m_Progress = 92;
                                SaveAsLocalTexture(m_WWW.bytes, roleId, photoType);
                            }
                            else
                            {
                                DeleteLocalTexture(roleId, photoType);
                            }
                            m_Progress = 100;
                        }
                    }
                    else
                    {
                        m_Progress = 0;
                        Debug.LogError("Download failed." + m_WWW.error);
                    }

                    m_WWW.Dispose();
                    m_WWW = null;
                }
                else
                {
                    m_Progress = 0;
                    Debug.Log("www is null," + imageName);
                }
            }
        }

        /// <summary>
        /// Overwrites roleId_type.lwp in m_AssetDir, creating the folder first; null or empty data
        /// writes nothing, so an older file stays in place.
        /// </summary>
        public void SaveAsLocalTexture(byte[] b, uint roleId, PhotoType photoType)
        {
            if (b != null && b.Length > 0)
            {
                string path = m_AssetDir + roleId + "_" + (byte)photoType + ".lwp";
                if (!Directory.Exists(m_AssetDir))
                {
                    Directory.CreateDirectory(m_AssetDir);
                }
                using (FileStream fs = new FileStream(path, FileMode.Create))
                {
                    fs.Write(b, 0, b.Length);
                    try
                    {
                        fs.Close();
                    }
                    catch (System.Exception e)
                    {
                        try
                        {
                            fs.Close();
                        }
                        catch (System.Exception e1)
                        {
                            Debug.LogError("PhotoLoader,Save texture to local failed." + e + "," + e1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletion failures are logged, not thrown, so the download coroutine still completes.
        /// </summary>
        private void DeleteLocalTexture(uint roleId, PhotoType photoType)
        {
            string path = m_AssetDir + roleId + "_" + (byte)photoType + ".lwp";
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        /// <summary>
        /// filePath must be a location WWW can open, such as the URL form built from m_AssetWWWDir.
        /// On success the image is added to or refreshed in the cache and its reference count goes
        /// up by one. A failed read logs an error and leaves the count unchanged.
        /// </summary>
        public static IEnumerator LoadTextureLocal(string imageName, string filePath)
        {
            WWW www = null;
            using (www = new WWW(filePath))
            {
                while (www != null && !www.isDone)
                {
                    yield return null;
                }

                if (www != null)
                {
                    if (www.error == null)
                    {
                        PhotoInfo photoInfo = null;
                        // A cached entry keeps its texture object when the file's digest matches
                        // the cached bytes. Only a changed file destroys the old texture and
                        // replaces both texture and bytes, so any holder of the old Texture then
                        // sees it destroyed.
                        if (m_LocalTextureDic.ContainsKey(imageName))
                        {
                            photoInfo = m_LocalTextureDic[imageName];
                            photoInfo.m_AssetRefer++;
                            string strBytesMd5 = XQMD5.GetByteMd5String(photoInfo.m_Bytes);
                            string strFileMd5 = XQMD5.GetByteMd5String(www.bytes);
                            if (!strFileMd5.Equals(strBytesMd5))
                            {
                                GameObject.Destroy(photoInfo.m_Texture);
                                photoInfo.m_Texture = www.texture;
                                photoInfo.m_Bytes = www.bytes;
                            }
                        }
                        else
                        {
                            // A new entry starts with one reference, for this load.
                            photoInfo = new PhotoInfo();
                            photoInfo.m_AssetRefer = 1;
                            photoInfo.m_Texture = www.texture;
                            photoInfo.m_Bytes = www.bytes;

                            m_LocalTextureDic.Add(imageName, photoInfo);
                        }
                    }
                    else
                    {
                        Debug.LogError("Load Local failed." + www.error);
                    }
                    www.Dispose();
                    www = null;
                }
                else
                {
                    Debug.LogError("www is null.");
                }
            }
        }

        /// <summary>
        /// Builds the same roleId_type name that SaveAsLocalTexture uses, so the file is found
        /// under m_AssetWWWDir and cached under that name.
        /// </summary>
        public static IEnumerator LoadTextureLocal(uint roleId, PhotoType photoType)
        {
            string imageName = roleId + "_" + (byte)photoType;
            string filePath = m_AssetWWWDir + imageName + ".lwp";

            IEnumerator itor = LoadTextureLocal(imageName, filePath);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        /// <summary>
        /// Each call undoes one successful load. At zero or below, the texture is destroyed and the
        /// entry removed; names not in the cache are ignored.
        /// </summary>
        public static void ReleaseLocalTexture(uint roleId, PhotoType photoType)
        {
            string imageName = roleId + "_" + (byte)photoType;
            if (m_LocalTextureDic.ContainsKey(imageName))
            {
                PhotoInfo photoInfo = m_LocalTextureDic[imageName];
                if (photoInfo != null)
                {
                    photoInfo.m_AssetRefer--;
                    if (photoInfo.m_AssetRefer <= 0)
                    {
                        GameObject.Destroy(photoInfo.m_Texture);
                        photoInfo.m_Texture = null;
                        photoInfo.m_Bytes = null;

                        m_LocalTextureDic.Remove(imageName);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the shared cache entry without adding a reference, or null if it is not loaded.
        /// The entry is usable only until the matching release drops the count to zero.
        /// </summary>
        public static PhotoInfo GetLocalTexture(uint roleId, PhotoType photoType)
        {
            string imageName = string.Empty + roleId + "_" + (byte)photoType;
            if (m_LocalTextureDic.ContainsKey(imageName))
            {
                return m_LocalTextureDic[imageName];
            }

            return null;
        }

        /// <summary>
        /// Checks the file under m_AssetDir, where downloads are saved, so this can be true before
        /// LoadTextureLocal has cached anything.
        /// </summary>
        public static bool JudgeHasTextureLocal(uint roleId, PhotoType photoType)
        {
            string path = m_AssetDir + roleId + "_" + (byte)photoType + ".lwp";
            return File.Exists(path);
        }
    }
}
