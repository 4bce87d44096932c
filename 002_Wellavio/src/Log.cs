using System;

namespace Wellavio
{
    partial class Log
    {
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

        private static string dateTimeFormatShort = "HH:mm:ss.fff ";
        private static string dateTimeFormatLong = "d MMM yyyy (HH:mm:ss.fff) : ";
    }
}
