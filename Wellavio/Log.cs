/*
 * Appends time-stamped lines to a log file under the common application data folder and opens the
 * trace listener only when the first entry is written. Debug entries are written only while
 * DebugMode is set.
 */
using System;
using System.IO;

namespace Wellavio
{
    partial class Log
    {
        /// <summary>
        /// This stays false unless a caller sets it, and while it is false every DebugEntry call is
        /// dropped.
        /// </summary>
        public static bool DebugMode = false;
        private static ReopenedFileTraceListener traceListener;

        public static void Entry(String reportString)
        {
            Log.Entry(reportString, false);            
        }

        public static void DebugEntry(String reportString)
        {
            if (Log.DebugMode)
            {
                Log.Entry(reportString, false);
            }
        }

        /// <summary>
        /// The log file, in the eWellavio folder of the common application data.
        /// </summary>
        public static string LogFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "eWellavio", "Wellavio.log");

        /// <summary>
        /// Writes the entry, stamped with the long date format or the short one, through the
        /// trace listener, made on the log file at the first entry.
        /// </summary>
        public static void Entry(String reportString, bool longDateFormat)
        {
            // Every failure is swallowed, so logging never throws into its callers, many of which
            // call it from their own catch blocks.
            try
            {
                // The directory is created before the listener opens the file. The listener is
                // made only once, so changing LogFileName after the first entry has no effect.
                if (traceListener == null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                    traceListener = new ReopenedFileTraceListener(LogFileName);
                }
                // A short stamp looks like "14:03:07.250 "; a long stamp puts day, month and year
                // before the time, which it wraps in parentheses.
                traceListener.WriteLine(DateTime.Now.ToString(longDateFormat ? dateTimeFormatLong : dateTimeFormatShort) + reportString);
            }
            catch (Exception)
            {
            }
        }

        private static string dateTimeFormatShort = "HH:mm:ss.fff ";
        private static string dateTimeFormatLong = "d MMM yyyy (HH:mm:ss.fff) : ";
    }
}
