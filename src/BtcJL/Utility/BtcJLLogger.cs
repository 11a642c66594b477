/*
 * Appends timestamped error lines to error.log beside the program, with writes serialised through
 * one lock.
 */
using System;
using System.IO;

namespace BtcJL.Utility
{
    /// <summary>
    /// 错误日志：追加到程序目录下的 error.log
    /// </summary>
    public static class BtcJLLogger
    {
        private static readonly object fileLock = new object();

        internal static string LogPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log"); }
        }

        public static void Error(string text)
        {
            try
            {
                // The lock orders only the threads of this process; another process writing the
                // same file is not covered by it.
                lock (fileLock)
                {
                    // Only IOException is swallowed here; other errors, such as
                    // UnauthorizedAccessException, still reach the caller.
                    File.AppendAllText(LogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
                }
            }
            catch (IOException)
            {
                // 日志写不进去时不再抛出，免得掩盖原来的错误
            }
        }
    }
}
