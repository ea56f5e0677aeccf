/*
 * Defines the plugin contract for reading raw sample files. Samples are chosen either through a
 * dialog or by file name. Each chosen sample's file name and parameter bytes then feed stream
 * listing, scan reader creation and the background processing checks. Usage recording and
 * exception reporting are handed in through setter methods.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;


namespace Pritelio.RawDataReader.Interfaces
{
    /// <summary>
    /// TScanType is covariant, so a reader of a derived scan type can stand in where a base scan
    /// type is expected.
    /// </summary>
    public interface IRawSampleReader2<out TScanType>
    {
        IEnumerable<ISampleSelectedForImport> ChooseSamples(IWin32Window parent, ImportingProduct importingProduct, Polarity requestedIonizationPolarity);
        string Name { get; }
        string MethodIdentifier { get; }
        IEnumerable<Stream> Streams(string fileName, byte[] parameters);
        IScanReader<TScanType> CreateReader(string fileName, byte[] parameters);
        IEnumerable<ISampleMetaData> SampleMeta { get; }
        bool IsBackgroundProcessingRequired(string fileName, DirectoryInfo analysisFolder, byte[] parameters);
        BackgroundProcessingAvailability CanBackgroundProcessingBePerformed(string fileName, byte[] parameters);
        void EnsureAnyBackgroundProcessingGetsDone(string fileName, byte[] parameters, DirectoryInfo analysisFolder, CancellationToken cancellation, Func<TimeSpan> ticPeakFinder, bool force);
        void SetUsageDataRecorder(IRecordPluginUsageData recorder);
        void SetExceptionReporter(IReportPluginExceptions exceptionReporter);
        IIonMobilityCalculator CreateIonMobilityCalculator(IEnumerable<XElement> parameters, short pusherFrequency);
        ISampleSelectedForImport ChooseSample(string fileName, Polarity requestedIonizationPolarity, IEnumerable<KeyValuePair<string, Object>> additionalReaderParameters);
    }
}
