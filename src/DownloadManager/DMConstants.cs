namespace DownloadManager
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Defines the Constants used in the Download Manager
    /// </summary>
    public class DMConstants
    {
        /// <summary>
        /// English language
        /// </summary>
        public static string DEFAULT_LANGUAGE_ENGLISH = "1033";

        /// <summary>
        /// Spanish language
        /// </summary>
        public static string DEFAULT_LANGUAGE_SPANISH = "1034";

        /// <summary>
        /// Italian language
        /// </summary>
        public static string DEFAULT_LANGUAGE_ITALIAN = "1040";

        /// <summary>
        /// French language
        /// </summary>
        public static string DEFAULT_LANGUAGE_FRENCH = "1036";

        /// <summary>
        /// German language
        /// </summary>
        public static string DEFAULT_LANGUAGE_GERMAN = "1031";

        /// <summary>
        /// Portuguese
        /// </summary>
        public static string DEFAULT_LANGUAGE_PORTUGUESE = "1046";

        /// <summary>
        /// Japanese
        /// </summary>
        public static string DEFAULT_LANGUAGE_JAPANESE = "1041";

        /// <summary>
        /// Dutch
        /// </summary>
        public static string DEFAULT_LANGUAGE_DUTCH = "1043";

        /// <summary>
        /// DEFAULT_LANGUAGE_RUSSIAN
        /// </summary>
        public static string DEFAULT_LANGUAGE_RUSSIAN = "1049";

        /// <summary>
        /// Polish
        /// </summary>
        public static string DEFAULT_LANGUAGE_POLISH = "1045";

        /// <summary>
        /// Simplified Chines
        /// </summary>
        public static string DEFAULT_LANGUAGE_SimplifiedChinese = "2052";

        /// <summary>
        /// Traditional Chinese
        /// </summary>
        public static string DEFAULT_LANGUAGE_TraditionalChinese = "1028";

        /// <summary>
        /// Thai
        /// </summary>
        public static string DEFAULT_LANGUAGE_Thai = "1054";

        /// <summary>
        /// Korean
        /// </summary>
        public static string DEFAULT_LANGUAGE_Korean = "1042";

        /// <summary>
        /// Download Manager has three modes.
        /// </summary>
        public enum DMMode { Silent = 0, NoSilent, FreshInstall }; 

        /// <summary>
        /// TEMP Folder
        /// </summary>
        public static string TEMPFOLDER = "DSC";

        /// <summary>
        /// ServiceName
        /// </summary>
        public static string SERVICENAME = "Xda.Service";

        /// <summary>
        /// UIName
        /// </summary>
        public static string UINAME = "Xda.Shell.exe";
        
    }

    /// <summary>
    /// Contains methods to log to the event logs 
    /// </summary>
    public class DMEventLog
    {
        /// <summary>
        /// Source of the log 
        /// </summary>
        private static string sDMSource = "DSC Download Manager Log";

        /// <summary>
        /// Name of the event log 
        /// </summary>
        private static string sDMLog = "Obrefen DM (Device Management)";

        /// <summary>
        /// Write the specified Message in the Event Log
        /// </summary>
        /// <param name="message">Message to be written in the event log</param>
        /// <param name="eEventType">Type of the message</param>
        /// <returns></returns>
        public static bool WriteEvent(string message, System.Diagnostics.EventLogEntryType eEventType)
        {
            try
            {
                // Checking for or registering the source needs access to the event log registry
                // keys, which usually means running elevated. Without it, this call or the create
                // throws and the method returns false.
                if (!System.Diagnostics.EventLog.SourceExists(sDMSource))
                    System.Diagnostics.EventLog.CreateEventSource(sDMSource, sDMLog);
                // The static overload writes under the source name. The entry lands in whichever
                // log that source is registered to, which can differ from sDMLog if the source was
                // registered elsewhere earlier.
                System.Diagnostics.EventLog.WriteEntry(sDMSource, "DM: " + message, eEventType);
                return true;
            }
            catch
            {
                // Every exception is swallowed, so logging never throws into the caller. False is
                // the only sign that the entry was not written.
                return false;
            }
        }
    }

    /// <summary>
    /// Contains methods to log to the event logs of DM Files
    /// </summary>
    public class DMSpecificEventLog
    {
        /// <summary>
        /// Source of the log 
        /// </summary>
        private static string sSource = "DSC Download Manager Log";

        /// <summary>
        /// Name of the event log 
        /// </summary>
        private static string sLog = "Obrefen DM (Device Management)";

        /// <summary>
        /// Write the specified Message in the Event Log
        /// </summary>
        /// <param name="message">Message to be written in the event log</param>
        /// <param name="eEventType">Type of the message</param>
        /// <returns></returns>
        public static bool WriteEvent(string message, System.Diagnostics.EventLogEntryType eEventType)
        {
            // The source and log names match DMEventLog, so both classes write to the same log
            // under the same source.
            try
            {
                if (!System.Diagnostics.EventLog.SourceExists(sSource))
                    System.Diagnostics.EventLog.CreateEventSource(sSource, sLog);

                EventLog oEventlog = new EventLog();
                // Only the source is set. The log is resolved from the source registration, so the
                // result matches the static write in DMEventLog.
                oEventlog.Source = sSource;
                // The "DM: " prefix is added here too, so entries from both classes look alike.
                oEventlog.WriteEntry("DM: " + message, eEventType);
                oEventlog.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
