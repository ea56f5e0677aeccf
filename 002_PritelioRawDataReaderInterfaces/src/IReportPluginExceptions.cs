/*
 * Receives a plugin's exceptions together with summary and detail text.
 */
using System;

namespace Pritelio.RawDataReader.Interfaces
{
    public interface IReportPluginExceptions
    {
        void ReportException(Exception exception, string summary, string details);
    }
}
