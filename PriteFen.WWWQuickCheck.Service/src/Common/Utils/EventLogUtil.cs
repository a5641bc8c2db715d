using System;
using System.Diagnostics;

namespace PriteFen.Common.Utils
{
    public static class EventLogUtil
    {
        /// <summary>
        /// Writes the exception to the Application event log under source, creating the source first if needed.
        /// </summary>
        public static void WriteLog(string source, Exception ex, EventLogEntryType type)
        {
            if (!EventLog.SourceExists(source))
            {
                EventLog.CreateEventSource(source, "Application");
            }
            EventLog.WriteEntry(source, ex.ToString(), type);
        }
    }
}
