using System;
using System.IO;

namespace VDIConverter_WPF
{
    /// <summary>
    /// Appends time-stamped lines to the program's log file beside the executable.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Gets the path of the log file.
        /// </summary>
        private static string LogFilePath { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VDIConverter.log");

        /// <summary>
        /// Writes an information line.
        /// </summary>
        public static void Info(string message)
        {
            Write("INFO", message);
        }

        /// <summary>
        /// Writes a warning line.
        /// </summary>
        public static void Warning(string message)
        {
            Write("WARNING", message);
        }

        /// <summary>
        /// Writes an error line.
        /// </summary>
        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        /// <summary>
        /// Appends one line; a failure to write is ignored.
        /// </summary>
        private static void Write(string level, string message)
        {
            try
            {
                File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + message + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
