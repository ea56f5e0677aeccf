/*
 * Lets a host import text files where each line holds one scan as whitespace-separated numbers.
 * ChooseSamples passes each path in Files through ChooseSample. CreateReader loads the whole file
 * and drops blank lines, then hands the rest to ScanReader. TryReadNext turns one line into a
 * centroided scan on each call and returns null once the lines run out. PostProcessMs then removes
 * every peak whose intensity is not above zero, while MS/MS scans pass through unchanged. No step
 * ever needs background processing, and no ion mobility calculator is made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Pritelio.RawDataReader.Interfaces;
using WcfRawDataReaderClient;

namespace Example
{
    /// <summary>
    /// The example's own single-bin reader plug-in, for SingleBinGenericDataReader. It reads text
    /// files of one scan a line: scan number, retention time in minutes, precursor m/z (NaN for a
    /// full scan), then m/z intensity pairs. Its post-processing drops peaks of zero intensity.
    /// </summary>
    public class TextScanFileReader : ISingleBinRawSampleReader2
    {
        /// <summary>
        /// The files ChooseSamples offers, in place of a file dialog.
        /// </summary>
        public static string[] Files = new string[0];

        public string Name { get { return "Text scan file"; } }

        public string MethodIdentifier { get { return "example.text-scan-file"; } }

        public IEnumerable<ISampleSelectedForImport> ChooseSamples(IWin32Window parent, ImportingProduct importingProduct, Polarity requestedIonizationPolarity)
        {
            // The parent window and importingProduct are ignored. An empty Files array gives an
            // empty list, and ToList builds the Sample objects once, at call time.
            return Files.Select(f => ChooseSample(f, requestedIonizationPolarity, null)).ToList();
        }

        public ISampleSelectedForImport ChooseSample(string fileName, Polarity requestedIonizationPolarity, IEnumerable<KeyValuePair<string, object>> additionalReaderParameters)
        {
            // Name drops folder and extension, so a path ending in run1.txt gives "run1". The tag
            // is ".txt" whatever the real extension is. Parameters is empty, and Streams and
            // CreateReader never read the bytes they are handed back.
            return new Sample { Name = Path.GetFileNameWithoutExtension(fileName), FileName = fileName, FileNameTag = ".txt", Parameters = new byte[0] };
        }

        public IEnumerable<Stream> Streams(string fileName, byte[] parameters)
        {
            // Opens a new read-only stream on every call; this class keeps no reference to it, so
            // closing it is left to the caller.
            return new[] { File.OpenRead(fileName) };
        }

        public IScanReader<ISingleBinExportedScan> CreateReader(string fileName, byte[] parameters)
        {
            // The file is read completely here, so ScanReader holds no open file. Lines of only
            // spaces or tabs are removed because they would split into no values and fail on
            // values[2].
            return new ScanReader(File.ReadAllLines(fileName).Where(l => l.Trim().Length > 0).ToArray());
        }

        public IEnumerable<ISampleMetaData> SampleMeta { get { return Enumerable.Empty<ISampleMetaData>(); } }

        /// <summary>
        /// Text files are never processed in the background: the check says no, availability is
        /// NotAvailable with a reason, and the processing method below does nothing.
        /// </summary>
        public bool IsBackgroundProcessingRequired(string fileName, DirectoryInfo analysisFolder, byte[] parameters) { return false; }

        public BackgroundProcessingAvailability CanBackgroundProcessingBePerformed(string fileName, byte[] parameters)
        {
            return BackgroundProcessingAvailability.NotAvailable("Text scan files need none.");
        }

        public void EnsureAnyBackgroundProcessingGetsDone(string fileName, byte[] parameters, DirectoryInfo analysisFolder, CancellationToken cancellation, Func<TimeSpan> ticPeakFinder, bool force) { }

        public void SetUsageDataRecorder(IRecordPluginUsageData recorder) { }

        public void SetExceptionReporter(IReportPluginExceptions exceptionReporter) { }

        /// <summary>
        /// The parser reads no drift or mobility values, so no calculator is returned.
        /// </summary>
        public IIonMobilityCalculator CreateIonMobilityCalculator(IEnumerable<XElement> parameters, short pusherFrequency) { return null; }

        /// <summary>
        /// Plain holder filled by ChooseSample; the MSe, binned and quad-time flags are always
        /// false.
        /// </summary>
        private class Sample : ISampleSelectedForImport
        {
            public string Name { get; set; }
            public string FileName { get; set; }
            public string FileNameTag { get; set; }
            public byte[] Parameters { get; set; }
            public bool IsMseData { get { return false; } }
            public bool IsDataBinned { get { return false; } }
            public bool AreBinsQuadTime { get { return false; } }
        }

        /// <summary>
        /// Serves the pre-split lines one at a time. All of its state is the lines array and the
        /// read counter.
        /// </summary>
        private class ScanReader : IScanReader<ISingleBinExportedScan>
        {
            private readonly string[] lines;
            /// <summary>
            /// Index of the next line to parse, and also the number of lines consumed, which
            /// progress and GetConversionDetails report.
            /// </summary>
            private int read;

            public ScanReader(string[] lines)
            {
                this.lines = lines;
            }

            public bool IsRawDataFormatBackgroundProcessable { get { return false; } }

            public ISingleBinExportedScan TryReadNext()
            {
                // Once the lines are used up, every further call returns null, because read no
                // longer advances.
                if (read == lines.Length)
                {
                    return null;
                }
                // read is increased before parsing, so a line that throws still counts as
                // consumed. Runs of spaces or tabs count as one separator. Invariant culture makes
                // '.' the decimal mark on any machine and accepts "NaN". Any other non-numeric
                // token throws FormatException out of this method.
                var values = lines[read++].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                // Integer division pairs the values after the first three, and an odd value left
                // at the end is ignored. Example: "7 1.5 NaN 100 20 200 30" has 7 values, giving
                // (7-3)/2 = 2 pairs: masses 100 and 200, intensities 20 and 30. A line of exactly
                // three values yields an empty scan.
                var pairs = Enumerable.Range(0, (values.Length - 3) / 2).ToArray();
                var precursor = values[2];
                // Progress is worked out after the increment in integer arithmetic, so the 3rd of
                // 4 lines gives 75 and the last line gives 100. The retention time is in minutes
                // (1.5 becomes 90 seconds), and (int) truncates the scan number. Polarity is
                // always Positive. A NaN precursor marks a low-energy full scan, and any other
                // value marks a high-energy scan. No peak is flagged saturated.
                return new SingleBinExportedScan(
                    pairs.Select(i => (float)values[3 + 2 * i]).ToArray(),
                    pairs.Select(i => (float)values[4 + 2 * i]).ToArray(),
                    new bool[pairs.Length],
                    new ScanDescription(TimeSpan.FromMinutes(values[1]), (int)values[0], read * 100 / lines.Length, precursor,
                        ProfiledOrCentroided.Centroided, Polarity.Positive, double.IsNaN(precursor) ? EnergyLevel.Low : EnergyLevel.High));
            }

            public IProcessedMsScan PostProcessMs(IProcessedMsScan scan)
            {
                // Intensities of [0, 5, 0, 3] give kept = [1, 3]. Masses, intensities and
                // saturation flags are all picked by the same indices, so they stay aligned; the
                // loop bound comes from Masses.Length.
                var kept = Enumerable.Range(0, scan.Masses.Length).Where(i => scan.Intensities[i] > 0).ToArray();
                // Only masses, intensities, saturation and retention time carry over. The area and
                // bin arrays of the result are null.
                return new ProcessedScan
                {
                    Masses = kept.Select(i => scan.Masses[i]).ToArray(),
                    Intensities = kept.Select(i => scan.Intensities[i]).ToArray(),
                    Saturated = kept.Select(i => scan.Saturated[i]).ToArray(),
                    RetentionTime = scan.RetentionTime
                };
            }

            public IProcessedMsmsScan PostProcessMsms(IProcessedMsmsScan scan)
            {
                return scan;
            }

            public XElement GetConversionDetails()
            {
                // The count is of lines consumed, so after a complete read it equals the number of
                // non-blank lines.
                return new XElement("ConversionDetails", new XElement("Information", string.Format("{0} scans read from a text scan file", read)));
            }

            /// <summary>
            /// There is nothing to release, because the lines are already in memory.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Settable result for PostProcessMs; the five area and bin getters always return null.
        /// </summary>
        private class ProcessedScan : IProcessedMsScan
        {
            public float[] Masses { get; set; }
            public float[] Intensities { get; set; }
            public bool[] Saturated { get; set; }
            public float[] LowerAreas { get { return null; } }
            public float[] HigherAreas { get { return null; } }
            public short[] LowestBin { get { return null; } }
            public short[] HighestBin { get { return null; } }
            public short[] MostIntenseBin { get { return null; } }
            public TimeSpan RetentionTime { get; set; }
        }
    }
}
