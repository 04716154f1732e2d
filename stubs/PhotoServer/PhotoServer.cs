// Stand-in for the game's photo server (the server list's "upload" and "download" addresses): the role photos that
// PhotoLoader sends are kept in memory and served back. It answers the two requests PhotoLoader makes:
// - POST /AndroidServer/servlet/HttpServlet?roleId=R&textureType=T&textureMD5=M&serverid=S, a multipart form whose
//   part "textureBytes" is the picture: kept as role R's photo of type T (0 small, 1 big) on server S; the header
//   RESULT is true when a picture came, false for an empty one.
// - POST /AndroidServer/servlet/HttpDownLoadServlet, a url-encoded form of roleId, textureType, textureMD5, serverid:
//   header RESULT true and the picture kept, or RESULT false when the role has none of that type.
// Each request is logged.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace PhotoServer
{
    public sealed class PhotoServer
    {
        const string UploadPath = "/AndroidServer/servlet/HttpServlet";
        const string DownloadPath = "/AndroidServer/servlet/HttpDownLoadServlet";

        readonly HttpListener m_Listener = new HttpListener();
        readonly Dictionary<string, byte[]> m_Photos = new Dictionary<string, byte[]>();
        readonly Action<string> m_Log;

        PhotoServer(Action<string> log)
        {
            m_Log = log;
        }

        /// <summary>
        /// Listens at each address given (the upload and the download address may be one) until Stop.
        /// </summary>
        public static PhotoServer Start(IEnumerable<IPEndPoint> endPoints, Action<string> log)
        {
            PhotoServer server = new PhotoServer(log);
            foreach (IPEndPoint endPoint in endPoints)
            {
                string prefix = "http://" + endPoint + "/";
                if (!server.m_Listener.Prefixes.Contains(prefix))
                {
                    server.m_Listener.Prefixes.Add(prefix);
                    log("photo server: listening on " + endPoint);
                }
            }
            server.m_Listener.Start();
            Thread thread = new Thread(server.Serve);
            thread.IsBackground = true;
            thread.Name = "PhotoServer";
            thread.Start();
            return server;
        }

        public void Stop()
        {
            m_Listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    m_Log("photo server: " + context.Request.Url + " failed: " + e.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string path = request.Url.AbsolutePath;
            if (path == UploadPath)
            {
                NameValueCollection query = HttpUtility.ParseQueryString(request.Url.Query);
                byte[] picture = Part(body, request.ContentType, "textureBytes") ?? new byte[0];
                bool bKept = picture.Length > 0;
                lock (m_Photos)
                {
                    if (bKept)
                    {
                        m_Photos[Key(query)] = picture;
                    }
                }
                m_Log("photo server: <- upload role " + query["roleId"] + " type " + query["textureType"] + " (" + picture.Length + " bytes) -> RESULT " + bKept);
                Send(response, bKept, null);
            }
            else if (path == DownloadPath)
            {
                NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
                byte[] picture;
                lock (m_Photos)
                {
                    m_Photos.TryGetValue(Key(form), out picture);
                }
                m_Log("photo server: <- download role " + form["roleId"] + " type " + form["textureType"] + " -> RESULT " + (picture != null));
                Send(response, picture != null, picture);
            }
            else
            {
                m_Log("photo server: <- " + request.HttpMethod + " " + path + " (no such page)");
                response.StatusCode = 404;
            }
        }

        static string Key(NameValueCollection fields)
        {
            return fields["serverid"] + "/" + fields["roleId"] + "_" + fields["textureType"];
        }

        static void Send(HttpListenerResponse response, bool bResult, byte[] picture)
        {
            response.AddHeader("RESULT", bResult ? "true" : "false");
            picture = picture ?? new byte[0];
            response.ContentType = "application/octet-stream";
            response.ContentLength64 = picture.Length;
            response.OutputStream.Write(picture, 0, picture.Length);
        }

        /// <summary>
        /// The content of the multipart form's part of that name (null when the form has none).
        /// </summary>
        static byte[] Part(byte[] body, string contentType, string name)
        {
            int at = contentType == null ? -1 : contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
            {
                return null;
            }
            byte[] boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(at + 9).Trim('"', ' '));
            int start = IndexOf(body, boundary, 0);
            while (start >= 0)
            {
                int headStart = start + boundary.Length + 2;
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headStart);
                int next = IndexOf(body, boundary, headStart);
                if (headEnd < 0 || next < 0)
                {
                    return null;
                }
                string head = Encoding.UTF8.GetString(body, headStart, headEnd - headStart);
                if (head.Contains("name=\"" + name + "\"") || head.Contains("name=" + name + ";") || head.EndsWith("name=" + name))
                {
                    int from = headEnd + 4;
                    int length = next - 2 - from;
                    byte[] content = new byte[Math.Max(length, 0)];
                    Buffer.BlockCopy(body, from, content, 0, content.Length);
                    return content;
                }
                start = next;
            }
            return null;
        }

        static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = from; i <= hay.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && hay[i + j] == needle[j])
                {
                    j++;
                }
                if (j == needle.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
