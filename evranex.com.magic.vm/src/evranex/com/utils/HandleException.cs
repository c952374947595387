using System;
using System.IO;

namespace evranex.com.utils
{
    /// <summary>
    /// Writes the app's errors to its log files.
    /// </summary>
    public static class HandleException
    {
        /// <summary>
        /// Adds a dated line with the message and its stack trace to strLogFile, when bWriteLog (the WriteLog setting) is on.
        /// </summary>
        public static void ExceptionLogging(string strLogFile, string strMessage, string strStackTrace, bool bWriteLog)
        {
            if (!bWriteLog)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(strLogFile));
            File.AppendAllText(strLogFile, DateTime.Now + " " + strMessage + Environment.NewLine + strStackTrace + Environment.NewLine);
        }
    }
}
