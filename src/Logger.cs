/*
 * Appends timestamped lines to one log file per day and module. The folder, module name and
 * resulting file path are kept in shared static fields. Every call recomputes the file path from
 * the current date, so the first call on a new day starts a new file.
 */
using System;
using System.IO;
using System.Reflection;

namespace LanlaVio
{
    public static class Logger
    {
        private static string m_path;
        private static string m_moduleName;
        private static string m_fullPath;
        private static object m_lock = new object();

        /// <summary>
        /// An empty LogPath setting keeps the last folder, or falls back to the current directory
        /// on first use; the empty module name keeps the last one set.
        /// </summary>
        public static void Log(string message)
        {
            SetPath(Properties.Settings.Default.LogPath);
            SetModuleName(string.Empty);
            SetFullPath();
            LogMessage(message);
        }

        /// <summary>
        /// Empty messages are dropped. The one-argument overload then reapplies
        /// Properties.Settings.Default.LogPath, so a non-empty setting decides the folder. The module
        /// name set here is kept.
        /// </summary>
        public static void Log(string message, string path, string moduleName)
        {
            if (string.IsNullOrEmpty(message))
                return;

            // The folder and module name are shared, so they are set and used under the lock that
            // LogMessage takes as well.
            lock (m_lock)
            {
                // LogMessage takes m_lock again on the same thread; C# lock is reentrant, so this
                // does not deadlock.
                SetPath(path);
                SetModuleName(moduleName);
                Log(message);
            }
        }

        private static void SetPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (!Directory.Exists(path))
                {
                    try
                    {
                        // If the folder can't be created, the exception reaches the caller and
                        // m_path keeps its old value.
                        Directory.CreateDirectory(path);
                    }
                    catch
                    {
                        throw;
                    }
                }
                m_path = path;
            }
            else
            {
                if (string.IsNullOrEmpty(m_path))
                    m_path = Directory.GetCurrentDirectory();
            }
        }

        private static void SetModuleName(string moduleName)
        {
            if (!string.IsNullOrEmpty(moduleName))
            {
                m_moduleName = moduleName;
            }
            else
            {
                if (string.IsNullOrEmpty(m_moduleName))
                    m_moduleName = Assembly.GetExecutingAssembly().GetName().Name;
            }
        }

        private static void SetFullPath()
        {
            // Ensures a trailing backslash; the file name is then yyyy.MM.dd_<module>.log, so
            // module "Racun" writes to a file ending "_Racun.log".
            if (!m_path.EndsWith(@"\"))
            {
                m_path = m_path + @"\";
            }
            m_fullPath = m_path + DateTime.Now.ToString("yyyy.MM.dd") + "_" + m_moduleName + ".log";
        }

        private static void LogMessage(string message)
        {
            lock (m_lock)
            {
                // Each line is the local time in the current culture's default format, then " ::
                // ", the message and CRLF; File.AppendAllText creates the file when it is missing.
                File.AppendAllText(m_fullPath, DateTime.Now + " :: " + message + "\r\n");
            }
        }
    }
}
