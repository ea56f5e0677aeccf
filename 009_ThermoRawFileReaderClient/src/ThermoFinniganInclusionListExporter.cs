/*
 * Writes peaks as a tab-separated ASCII inclusion list. Each peak becomes an m/z and a
 * retention-time window in minutes. MergeOverlappingLines widens and merges these lines using the
 * extra minutes, and each merged line is written as m/z, start and end. The MEF-exported overload
 * first gets the extra time from a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MsmsImportExport;
using ThermoFinniganInclusionListExport;

namespace ThermoRawFileReaderClient
{
    public static class ThermoFinniganInclusionListExporter
    {
        [Export("Pritelio.Evteza.Lcms.InclusionListWriter2")]
        [ExportMetadata("Name", @"Thermo Finnigan inclusion list")]
        [ExportMetadata("FileFilter", @"Thermo Finnigan inclusion list files (*.txt)|*.txt")]
        public static void Export(IEnumerable<IDictionary<string, object>> peaks, Stream stream)
        {
            using (var dialog = new IncreaseRetentionTimeWindow())
            {
                dialog.ShowDialog();

                // The dialog is disposed only after its ExtraRetentionTime has been read.
                Export(peaks, stream, dialog.ExtraRetentionTime);
            }
        }

        public static void Export(IEnumerable<IDictionary<string, object>> peaks, Stream stream, TimeSpan extraTime)
        {
            // The writer is flushed but not disposed, so the caller's stream stays open; with
            // AutoFlush off, nothing reaches the stream until Flush below.
            var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = false };
            var extraMinutes = extraTime.TotalMinutes;

            var exportLines = peaks.Select(CreateLine);
            foreach (var line in MergeOverlappingLines.CreatedMerged(exportLines, extraMinutes))
            {
                // F gives two decimals in invariant culture, so m/z text 445.12 with times 1.5 and
                // 2.25 is written as 445.12, tab, 1.50, tab, 2.25.
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}\t{1:F}\t{2:F}", line.MzText, line.TimeMin, line.TimeMax));
            }
            writer.Flush();
        }

        static InclusionListLine CreateLine(IDictionary<string, object> peak)
        {
            var maxTimeMins = PeakToExportFormat.ChooseMaximumRetentionTime(peak).TotalMinutes;
            var minTimeMins = PeakToExportFormat.ChooseMinimumRetentionTime(peak).TotalMinutes;
            var mz = peak.Get<double>(@"mz");
            // The m/z is kept as a number and also as text rounded to two decimals, e.g. 445.12034
            // becomes "445.12"; the text is what gets written.
            var mzText = string.Format(CultureInfo.InvariantCulture, @"{0:F}", mz);
            return new InclusionListLine { MZ = mz, TimeMax = maxTimeMins, TimeMin = minTimeMins, MzText = mzText };
        }
    }
}
