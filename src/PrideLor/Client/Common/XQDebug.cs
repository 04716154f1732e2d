using System;
using System.IO;
using UnityEngine;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// Writes every message the engine logs into a log file, once InitLogFile has opened it.
    /// </summary>
    public class XQDebug
    {
        private static StreamWriter s_LogWriter = null;
        private static readonly object s_Lock = new object();

        public static void InitLogFile(string strFileName)
        {
            lock (s_Lock)
            {
                if (s_LogWriter != null)
                {
                    s_LogWriter.Close();
                }
                s_LogWriter = new StreamWriter(strFileName, false, CommonFunc.GetCharsetEncoding());
                s_LogWriter.AutoFlush = true;
            }
        }

        /// <summary>
        /// The engine's log callback: one line per message with its time and type; errors and
        /// exceptions add their stack trace.
        /// </summary>
        public static void HandleLog(string logString, string stackTrace, LogType type)
        {
            lock (s_Lock)
            {
                if (s_LogWriter == null)
                {
                    return;
                }
                s_LogWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + type + "] " + logString);
                if ((type == LogType.Error || type == LogType.Exception || type == LogType.Assert) && !string.IsNullOrEmpty(stackTrace))
                {
                    s_LogWriter.WriteLine(stackTrace);
                }
            }
        }
    }
}
