using System;
using System.IO;

namespace QuickBooksToolsHub.ViewModel
{
    /// <summary>
    /// Writes the program's log, QBToolsHub.log in the temp folder
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Log file path
        /// </summary>
        private static readonly string logFilePath = Path.Combine(Path.GetTempPath(), "QBToolsHub.log");

        /// <summary>
        /// Held by each write, as the window's thread and the download tasks both write
        /// </summary>
        private static readonly object logLock = new object();

        /// <summary>
        /// Append one line to the log
        /// </summary>
        /// <param name="className">class name</param>
        /// <param name="methodName">method name</param>
        /// <param name="message">message</param>
        public static void write(string className, string methodName, string message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2} {3}{4}", DateTime.Now, className, methodName, message, Environment.NewLine);
            lock (logLock)
            {
                File.AppendAllText(logFilePath, line);
            }
        }

        /// <summary>
        /// Log the entry into a method
        /// </summary>
        public static void writeEntry(string className, string methodName)
        {
            write(className, methodName, "Entry");
        }

        /// <summary>
        /// Log the exit from a method
        /// </summary>
        public static void writeExit(string className, string methodName)
        {
            write(className, methodName, "Exit");
        }
    }
}
