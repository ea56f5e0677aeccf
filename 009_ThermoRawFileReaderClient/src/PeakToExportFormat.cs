using System;
using System.Collections.Generic;

namespace MsmsImportExport
{
    /// <summary>
    /// Reads an exported peak. A peak dictionary holds "mz" (double), "retentionTimeStart" and
    /// "retentionTimeEnd" (TimeSpan): the window in which the peak elutes.
    /// </summary>
    public static class PeakToExportFormat
    {
        public const string RetentionTimeStartKey = "retentionTimeStart";
        public const string RetentionTimeEndKey = "retentionTimeEnd";

        public static TimeSpan ChooseMinimumRetentionTime(IDictionary<string, object> peak)
        {
            return peak.Get<TimeSpan>(RetentionTimeStartKey);
        }

        public static TimeSpan ChooseMaximumRetentionTime(IDictionary<string, object> peak)
        {
            return peak.Get<TimeSpan>(RetentionTimeEndKey);
        }
    }
}
