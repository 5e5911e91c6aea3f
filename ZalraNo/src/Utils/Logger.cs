/*
 * Writes timestamped text lines to one log file and labelled raw byte dumps to a sibling file
 * whose name adds "_bytes". The static constructor reads a directory and two on/off flags from the
 * application settings and, if either flag is on, picks a time-stamped path through SetLogPath.
 * Each write opens its file in append mode, writes, closes the file and swallows any failure, so
 * logging never throws to callers.
 */
using System;
using System.IO;
using System.Reflection;
using System.Configuration;

namespace ZalraNo.Utils
{
    /// <summary>
    /// Logs info strings in a text file. No access to console or other files
    /// than the stated log file exists in order to avoid interference with a
    /// Windows service.
    /// All settings should be in the config file:
    ///    <add key="logPath" value="C:\temp" /> <!-- Directory where the application will attempt to write log files -->
    ///    <add key="logZalraNo" value="false" /> <!-- Make sure this is set to false in production code -->
    ///    <add key="logPackage" value="false" /> <!-- Make sure this is set to false in production code -->
    /// </summary>
    static public class Logger
    {
        static private string logDir = "";
        static private string logFilePath = "";
        static private string logFileBytesPath = "";
        /// <summary>
        /// Always true as set here, so DebugLogPackage is gated only by the doLogPackage check
        /// inside LogPackage.
        /// </summary>
        static private bool logdebug = true;

        static public void DebugLogPackage(string s)
        {
            if (logdebug)
            {
                LogPackage(s);
            }
        }

        /// <summary>
        /// Empty until SetLogPath runs; while it is empty, the write methods fail to open a file
        /// and write nothing.
        /// </summary>
        static public string LogFilePath
        {
            get { return logFilePath; }
        }
        static public string LogFileBytesPackagePath
        {
            get { return logFileBytesPath; }
        }

        static public bool DoLogPackage
        {
            get { return doLogPackage; }
        }

        static public bool DoLog
        {
            get { return doLog; }
        }

        /// <summary>
        /// Static field initializers run before the static constructor body, so these false
        /// defaults are set first and the settings read there are not overwritten.
        /// </summary>
        static private bool doLog = false;
        static private bool doLogPackage = false;

        static private int ticker = Environment.TickCount;

        /// <summary>
        /// Inserts "_bytes" before the extension, so dir/log.txt pairs with dir/log_bytes.txt. It
        /// creates the directory if needed and deletes both files so the session starts empty. An
        /// exception part-way is swallowed and leaves the fields that were already assigned
        /// changed.
        /// </summary>
        static public void SetLogPath(string fullFilePath)
        {
            try
            {
                logFilePath = fullFilePath;

                logDir = Path.GetDirectoryName(logFilePath);
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }

                string ext = Path.GetExtension(logFilePath);
                string withoutExt = Path.GetFileNameWithoutExtension(logFilePath);

                string bytesFileName = withoutExt + "_bytes";
                if (!string.IsNullOrEmpty(ext))
                {
                    bytesFileName += ext;
                }

                logFileBytesPath = Path.Combine(logDir, bytesFileName);

                if (File.Exists(logFilePath)) File.Delete(logFilePath);
                if (File.Exists(logFileBytesPath)) File.Delete(logFileBytesPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the executing assembly's full display name, including its version, through Log,
        /// so it appears only while doLog is on.
        /// </summary>
        static public void LogApplicationInfo()
        {
            Assembly assem = Assembly.GetExecutingAssembly();
            AssemblyName assemName = assem.GetName();

            string s = assemName.ToString();

            Log(s);
        }

        /// <summary>
        /// Forces logging on, where config file no longer will control logging.
        /// </summary>
        static public void ForceEnableLog(bool enable)
        {
            doLog = enable;
        }

        static public void ForceEnablePackageLog(bool enable)
        {
            doLogPackage = enable;
        }

        /// <summary>
        /// Defaults the directory to a subfolder of LocalApplicationData, which a non-empty logPath
        /// replaces. A flag turns on only when its value equals "true", ignoring case. When both
        /// flags are off no path is chosen, so forcing logging on later writes nothing until
        /// SetLogPath is called.
        /// </summary>
        static Logger()
        {
            try
            {
                logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Calrevel");

                if (ConfigurationManager.AppSettings["logPath"] != null && ConfigurationManager.AppSettings["logPath"].Length > 0)
                {
                    logDir = ConfigurationManager.AppSettings["logPath"];
                }
                if (ConfigurationManager.AppSettings["logZalraNo"] != null &&
                    ConfigurationManager.AppSettings["logZalraNo"].ToLower().Equals("true"))
                {
                    doLog = true;
                }

                if (ConfigurationManager.AppSettings["logPackage"] != null &&
                    ConfigurationManager.AppSettings["logPackage"].ToLower().Equals("true"))
                {
                    doLogPackage = true;
                }

                // Initiate a log file, if logging is enabled
                if (doLogPackage || doLog)
                {
                    SetLogPath(Path.Combine(logDir, "log_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".txt"));
                }
            }
            catch
            {
            }
        }

        static public void Log(string s)
        {
            try
            {
                if (doLog)
                {
                    using (StreamWriter writer = new StreamWriter(new FileStream(logFilePath, FileMode.Append, FileAccess.Write)))
                    {
                        writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + ">" + s);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes a " * " timestamp header through a text writer and closes it, then appends the
        /// raw bytes and a CRLF through a second stream, so text and binary alternate in one file.
        /// This method is gated by doLog, not doLogPackage.
        /// </summary>
        static public void LogBytes(byte[] data)
        {
            try
            {
                if (doLog)
                {
                    using (StreamWriter writer = new StreamWriter(new FileStream(logFileBytesPath, FileMode.Append, FileAccess.Write)))
                    {
                        writer.WriteLine();
                        writer.WriteLine(" * " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "> ");
                    }

                    using (FileStream fs = new FileStream(logFileBytesPath, FileMode.Append, FileAccess.Write))
                    {
                        fs.Write(data, 0, data.Length);
                        byte[] newLine = new byte[] { 0x0D, 0x0A };
                        fs.Write(newLine, 0, 2);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same layout as LogBytes, with the caller's label in place of " * ", but is
        /// gated by doLogPackage.
        /// </summary>
        static public void LogBytesPackage(string label, byte[] data)
        {
            try
            {
                if (doLogPackage)
                {
                    using (StreamWriter writer = new StreamWriter(new FileStream(logFileBytesPath, FileMode.Append, FileAccess.Write)))
                    {
                        writer.WriteLine();
                        writer.WriteLine(label + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "> ");
                    }

                    using (FileStream fs = new FileStream(logFileBytesPath, FileMode.Append, FileAccess.Write))
                    {
                        fs.Write(data, 0, data.Length);
                        byte[] newLine = new byte[] { 0x0D, 0x0A };
                        fs.Write(newLine, 0, 2);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Package text goes into the main log file rather than the byte file, so it mixes with Log
        /// output when both flags are on.
        /// </summary>
        static public void LogPackage(string s)
        {
            try
            {
                if (doLogPackage)
                {
                    using (StreamWriter writer = new StreamWriter(new FileStream(logFilePath, FileMode.Append, FileAccess.Write)))
                    {
                        writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + ">" + s);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the milliseconds since the previous read, or since type initialization, and
        /// resets the mark. With ticker at 1000 and TickCount at 1250, it returns 250. Unchecked
        /// int subtraction keeps the difference right when TickCount wraps.
        /// </summary>
        static public int Tick
        {
            get
            {
                int diff = (Environment.TickCount - ticker);
                ticker = Environment.TickCount;
                return diff;
            }
        }
    }

}
