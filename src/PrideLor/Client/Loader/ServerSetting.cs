/*
 * Holds the client's server, upload and download endpoints as static properties backed by one
 * lazily created instance. The first property access loads Servers.ini from the asset directory
 * and reads each address and port, using built-in defaults for missing keys. InitServerSetting
 * must run before that first access, because the file path is built from s_AssetDir only once.
 * Each setter updates both the cached field and the in-memory INI data.
 */
using System.Text;
using PrideLor.Client.Common;
namespace PrideLor.Client.Loader
{
    public class ServerSetting
    {
        #region 变量
        /// <summary>
        /// In-memory INI data, loaded once in the serversetting getter and then updated by every
        /// property setter.
        /// </summary>
        private XQIni m_ServerData = new XQIni();
        private string m_strServIP = string.Empty;
        private int m_nServPort;
        private string m_strUploadIp = string.Empty;//自定义MODE上传IP
        private int m_nUploadPort;
        private string m_strDownloadIp = string.Empty;//自定义MODE下载IP
        private int m_nDownloadPort;
        /// <summary>
        /// Single shared instance; it stays null until the first property access creates and fills
        /// it.
        /// </summary>
        private static ServerSetting s_ServerSetting;
        /// <summary>
        /// Directory prefix for Servers.ini, joined directly to the file name, so it must end with
        /// its own path separator.
        /// </summary>
        private static string s_AssetDir = string.Empty;
        #endregion

        #region 属性
        public static string ServerIP
        {
            get { return serversetting.m_strServIP; }
            // Updates the cached field and the "Server" section together, so later reads return
            // the new value without reloading the file.
            set
            {
                serversetting.m_strServIP = value;
                serversetting.m_ServerData.SetString("Server", "serverIp", value);
            }
        }

        
        public static int ServerPort
        {
            get { return serversetting.m_nServPort; }
            set
            {
                serversetting.m_nServPort = value;
                serversetting.m_ServerData.SetInt("Server", "serverport", value);
            }
        }

        public static string UploadIP
        {
            get { return serversetting.m_strUploadIp; }
            set
            {
                serversetting.m_strUploadIp = value;
                serversetting.m_ServerData.SetString("Upload", "UploadIp", value);
            }
        }

        public static int UploadPort
        {
            get { return serversetting.m_nUploadPort; }
            set
            {
                serversetting.m_nUploadPort = value;
                serversetting.m_ServerData.SetInt("Upload", "UploadPort", value);
            }
        }

        public static string DownloadIP
        {
            get { return serversetting.m_strDownloadIp; }
            set
            {
                serversetting.m_strDownloadIp = value;
                serversetting.m_ServerData.SetString("Download", "DownloadIp", value);
            }
        }
        public static int DownloadPort
        {
            get { return serversetting.m_nDownloadPort; }
            set
            {
                serversetting.m_nDownloadPort = value;
                serversetting.m_ServerData.SetInt("Download", "DownloadPort", value);
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Lazy loader behind every public property. Once s_ServerSetting is set, it is returned
        /// unchanged, so later changes to s_AssetDir have no effect.
        /// </summary>
        private static ServerSetting serversetting
        {
            get
            {
                if (s_ServerSetting == null)
                {
                    s_ServerSetting = new ServerSetting();
                    s_ServerSetting.m_ServerData.LoadIni(s_AssetDir + "Servers.ini", false, false);
                    s_ServerSetting.m_strServIP = s_ServerSetting.m_ServerData.GetString("Server", "ServerIp", "203.0.113.10");
                    s_ServerSetting.m_nServPort = s_ServerSetting.m_ServerData.GetInt("Server", "ServerPort", 7750);
                    s_ServerSetting.m_strUploadIp = s_ServerSetting.m_ServerData.GetString("Upload", "UploadIp", "upload.example");
                    s_ServerSetting.m_nUploadPort = s_ServerSetting.m_ServerData.GetInt("Upload", "UploadPort", 8887);
                    s_ServerSetting.m_strDownloadIp = s_ServerSetting.m_ServerData.GetString("Download", "DownloadIp", "download.example");
                    s_ServerSetting.m_nDownloadPort = s_ServerSetting.m_ServerData.GetInt("Download", "DownloadPort", 8887);
                }
                return s_ServerSetting;
            }
        }

        /// <summary>
        /// Only records the directory and loads nothing, so it must be called before any property
        /// is read or set.
        /// </summary>
        public static void InitServerSetting(string assetDir)
        {
            s_AssetDir = assetDir;
        }
        #endregion
    }
}
