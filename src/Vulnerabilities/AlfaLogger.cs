using System;
using System.Text;
using System.IO;
using System.Diagnostics;


namespace Platform
{
    public class Logger
    {
        [Flags]
        enum LogLevel
        {
            Trace,
            Info,
            Debug,
            Warning,
            Error,
            Fatal
        }

        private static Logger _Instance;
        public static Logger Instance
        {
            get { return _Instance ?? (_Instance = new Logger()); }
        }

        public Logger(bool isFirstRun = false)
        {
            _datetimeFormat = "dd:MM:yyyy-HH:mm:ss";

            if (!Directory.Exists(AppConfig.LogDirectory))
            {
                Directory.CreateDirectory(AppConfig.LogDirectory);
            }

            _filePath = AppConfig.LogDirectory + "\\AutoUpdater.log";

            if (File.Exists(_filePath))
            {
                if (new FileInfo(_filePath).Length/1024 > 1024)
                {
                    File.Delete(_filePath);
                }
            }
        }

        string _datetimeFormat;
        string _filePath;


        public void LogTrace(string text)
        {
            Write(LogLevel.Trace, text);
        }

        public void LogInfo(string text)
        {
            Trace.WriteLine(LogLevel.Info.ToString() + ": " + text);
            Write(LogLevel.Info, text);
        }

        public void LogDebug(string text)
        {
            if (AppConfig.DebugLogging)
            {
                Trace.WriteLine(LogLevel.Debug.ToString() + ": " + text);
                Write(LogLevel.Debug, text);
            }
        }

        public void LogWarning(string text)
        {
            Write(LogLevel.Warning, text);
        }

        public void LogError(string text)
        {
            Write(LogLevel.Error, text);
        }

        public void LogFatal(string text)
        {
            Write(LogLevel.Fatal, text);
        }

        private void Write(LogLevel level, string text)
        {
            string totalText;

            if (level == LogLevel.Trace)
            {
                totalText = DateTime.Now.ToString(_datetimeFormat) + " TRACE:   ";
            }
            else if (level == LogLevel.Info)
            {
                totalText = DateTime.Now.ToString(_datetimeFormat) + "    INFO:    ";
            }
            else if (level == LogLevel.Debug)
            {
                totalText = DateTime.Now.ToString(_datetimeFormat) + " DEBUG:   ";
            }
            else if (level == LogLevel.Warning)
            {
                totalText = DateTime.Now.ToString(_datetimeFormat) + " WARNING:    ";
            }
            else if (level == LogLevel.Error)
            {
                totalText = DateTime.Now.ToString(_datetimeFormat) + " ERROR:   ";
            }
            else if (level == LogLevel.Fatal)
            {
                totalText = DateTime.Now.ToString(_datetimeFormat) + " FATAL:   ";
            }
            else
            {
                totalText = "";
            }

            WriteToFile(totalText + text);
        }

        private void WriteToFile(string text, bool append = true)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(_filePath, append, Encoding.UTF8))
                {

                    if (text != "")
                        writer.WriteLine(text);
                }
            }
            catch
            {
            }
        }
    }
}
