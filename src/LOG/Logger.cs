using System;
using System.IO;

namespace IAConfigTool.LOG
{
    /// <summary>
    /// Appends timestamped lines to IAConfigTool.log in the temp folder. The save's worker thread
    /// logs too, so each line is written under a lock.
    /// </summary>
    public class Logger
    {
        public static readonly Logger Instance = new Logger();

        private readonly String logFilePath = Path.Combine(Path.GetTempPath(), "IAConfigTool.log");
        private readonly object logLock = new object();

        public void Log(String format, params object[] args)
        {
            lock (logLock)
            {
                File.AppendAllText(logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + String.Format(format, args) + Environment.NewLine);
            }
        }
    }
}
