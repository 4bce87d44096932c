/*
 * Logging helpers: a trace listener subclass that only stores a file name, and static FileLog
 * methods that pass messages to the two-argument Entry overload with false, or delete two log
 * files under the common application-data folder.
 */
namespace Wellavio
{
    using System;
    using System.IO;

    internal class ReopenedFileTraceListener : System.Diagnostics.TraceListener
    {
        protected string fileName;

        public ReopenedFileTraceListener(string f, string listenerName) : base(listenerName)
        {
            this.fileName = f;
        }

        public ReopenedFileTraceListener(string f)
        {
            this.fileName = f;
        }
    }

    internal partial class FileLog
    {
        public static bool DebugMode = false;
        private static string dateTimeFormatShort = "HH:mm:ss.fff ";
        private static string dateTimeFormatLong = "d MMM yyyy (HH:mm:ss.fff) : ";
        private static ReopenedFileTraceListener traceListener;

        public static void Entry(string reportString)
        {
            // In DebugMode, "Exception: " goes after the first space, so "12:00 failed" becomes
            // "12:00 Exception: failed"; text with no space passes unchanged.
            int index = reportString.IndexOf(" ");

            if ((index != -1) && DebugMode)
            {
                Entry(reportString.Insert(index + 1, "Exception: "), false);
            }
            else
            {
                Entry(reportString, false);
            }
        }

        public static void DebugEntry(string reportString)
        {
            // Outside DebugMode the message is dropped.
            if (DebugMode)
            {
                Entry(reportString, false);
            }
        }

        public static void DeleteOldLogs()
        {
            // File.Delete ignores an absent file but throws if the eWellavio folder is missing,
            // which skips the second delete.
            File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\eWellavio\Blocking.log");
            File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\eWellavio\Traffic.log");
        }
    }
}
