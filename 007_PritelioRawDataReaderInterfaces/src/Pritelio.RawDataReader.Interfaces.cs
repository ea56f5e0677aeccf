#region Using Directives
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Threading;

#endregion

namespace Pritelio.RawDataReader.Interfaces
{
  #region Enumerations

  [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
  [DataContract(Name = "ProfiledOrCentroided", Namespace = "http://Pritelio.WcfRawDataReaderService")]
  public enum ProfiledOrCentroided
  {
    [EnumMember] Unknown,
    [EnumMember] Profiled,
    [EnumMember] Centroided,
  }

  [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
  [DataContract(Name = "Polarity", Namespace = "http://Pritelio.WcfRawDataReaderService")]
  public enum Polarity
  {
    [EnumMember] Unknown,
    [EnumMember] Positive,
    [EnumMember] Negative
  }

  [GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
  [DataContract(Name = "EnergyLevel", Namespace = "http://Pritelio.WcfRawDataReaderService")]
  public enum EnergyLevel
  {
    [EnumMember] Low,
    [EnumMember] High
  }

  public enum ImportingProduct
  {
    Unknown,
    Proteomics,
    SmallMolecules,
    WatersProteomics,
    WatersMetabolomics
  }

  #endregion

  public interface ISampleMetaData
  {
    string Title { get; }
    string Value { get; }
  }

  public interface ISampleSelectedForImport
  {
    string Name { get; }
    string FileName { get; }
    /// <summary>
    /// For info only
    /// </summary>
    string FileNameTag { get; }
    byte[] Parameters { get; }
    /// <summary>
    /// Whether the sample is a normal, single-bin or an MSE data file with multiple bins
    /// </summary>
    bool IsMseData { get; }

    /// <summary>
    /// Whether the data is binned (i.e. subsampled). MSE data is always binned.  Data converted from Sciex
    /// may or may not be binned.
    /// </summary>
    bool IsDataBinned { get; }

    /// <summary>
    /// Influences how the time range is determined during feature detection, as compensation of the
    /// quadratic time distribution.
    /// </summary>
    bool AreBinsQuadTime { get; }
  }

  public interface IRawSampleReader<out TScanType>
  {
    /// <summary>
    /// Presents all valid data files in the folder to which we have a reader, allows users
    /// to select one or more data files for export to .uimf.
    /// </summary>
    IEnumerable<ISampleSelectedForImport> ChooseSamples(
      IWin32Window parent, 
      ImportingProduct importingProduct,
      Polarity requestedIonizationPolarity);

    /// <summary>
    /// Name to display in file chooser dialogs
    /// </summary>
    string Name { get; }

    /// <summary>
    /// A string that identifies this converter and version.  This is usually in the format: 
    /// ConverterName-<[M.m]>[-PostProcessID-<[M.m.b]>]
    /// Where:
    ///			ConverterName is a unique name
    ///			M.m is the major and minor revision version
    ///			M.m.b is the major, minor and build number version
    ///			PostProcessID is the string "-PostProcessID-" followed by the method ID of the
    ///				post-processor that was used to postprocess the data that was used to create
    ///				this file
    ///		All fields enclosed by < and > are required.
    ///		All fields enclosed by [ and ] are optional
    ///		The - characters are separators and are required
    ///
    ///	Examples:
    ///		Waters-3.0
    ///		Waters-3.0-PostProcessID-3.1.105
    ///		SimpleXYFileConverter-3.7
    /// </summary>
    string MethodIdentifier { get; }

    /// <summary>
    /// This is the opposite of CreateReader, given the same arguments, except that no lockmass
    /// scans are returned.  Streams are always returned in the same order as the metadata returned 
    /// by SampleMeta.
    /// </summary>
    IEnumerable<Stream> Streams(string fileName, byte[] parameters);

    /// <summary>
    /// Create a reader for rawdata items according to this convention.
    /// </summary>
    IScanReader<TScanType> CreateReader(string fileName, byte[] parameters);

    /// <summary>
    /// If more or differently detailed information is required than is stored in the .uimf file,
    /// implementations of this interface must also provide an implementation of IScanReader, and
    /// IExportedScan, by which interested parties can obtain this additional information.
    /// </summary>
    IEnumerable<ISampleMetaData> SampleMeta { get; }

    bool IsBackgroundProcessingRequired(string fileName, DirectoryInfo analysisFolder, byte[] parameters);

    BackgroundProcessingAvailability CanBackgroundProcessingBePerformed(
      string fileName, byte[] parameters);

    void EnsureAnyBackgroundProcessingGetsDone(
      string fileName, byte[] parameters, DirectoryInfo analysisFolder,
      CancellationToken cancellation, bool force);

    /// <summary>
    /// Called before any other member access, to facilitate recording plugin usage data if that option is
    /// selected in settings.
    /// </summary>
    void SetUsageDataRecorder(IRecordPluginUsageData recorder);

    /// <summary>
    /// Called before any other member access, to facilitate reporting of plugin-related exceptions.
    /// </summary>
    void SetExceptionReporter(IReportPluginExceptions exceptionReporter);

    /// <summary>
    /// Parameters are whatever ChooseReader wrote out for us.  The pusher frequency is not always
    /// found in the rawdata files.
    /// </summary>
    IIonMobilityCalculator CreateIonMobilityCalculator(IEnumerable<XElement> parameters, short pusherFrequency);

    ISampleSelectedForImport ChooseSample(
      string fileName, 
      Polarity requestedIonizationPolarity, 
      IEnumerable<KeyValuePair<string, object>> additionalReaderParameters);
  }

  public interface IScanReader<out TScanType> : IDisposable
  {
    bool IsRawDataFormatBackgroundProcessable { get; }

    /// <summary>
    /// If the scan reader implementation has more advanced representations of MS data, add them here.
    /// </summary>
    IProcessedMsScan PostProcessMs(IProcessedMsScan scan);

    /// <summary>
    /// If the scan reader implementation has more advanced representations of MSMS data, add them here.
    /// </summary>
    IProcessedMsmsScan PostProcessMsms(IProcessedMsmsScan scan);

    XElement GetConversionDetails();

    /// <summary>
    /// Returns null at end of file.  Lockmass scans are accessible as well as normal ones.
    /// </summary>
    TScanType TryReadNext();
  }

  /// <summary>
  /// Interface optionally implemented by scan implementations to convey more than the requirements
  /// in the .uimf file.  Similarly, post-processors may return more advanced implementations of
  /// this interface as postprocessed data is also placed into the .uimf file.
  /// </summary>
  public interface IProcessedMsScan
  {
    float[] Masses { get; }
    float[] Intensities { get; }
    float[] LowerAreas { get; }
    float[] HigherAreas { get; }
    short[] LowestBin { get; }
    short[] HighestBin { get; }
    short[] MostIntenseBin { get; }
    TimeSpan RetentionTime { get; }
  }

  /// <summary>
  /// Interface optionally implemented by scan implementations to convey more than the requirements
  /// in the .uimf file.  Similarly, post-processors may return more advanced implementations of
  /// this interface as postprocessed data is also placed into the .uimf file.
  /// </summary>
  public interface IProcessedMsmsScan
  {
    double[] Masses { get; }
    double[] Intensities { get; }
    TimeSpan RetentionTime { get; }
    int ScanNumber { get; }
    double PrecursorMz { get; }
  }

  public interface IExportedScan
  {
    IScanDescription ScanDescription { get; }
    double? FilterStrengthMultiplier { get; set; }
  }

  public interface ISingleBinExportedScan : IExportedScan
  {
    float[] Masses { get; }
    float[] Intensities { get; }
  }

  public interface IMultiBinExportedScan : IExportedScan
  {
    float[][] Masses { get; }
    float[][] Intensities { get; }
  }

  public interface IScanDescription
  {
    TimeSpan RetentionTime { get; }
    int ScanNumber { get; }
    int PercentComplete { get; set; }
    double PrecursorMz { get; set; }
    ProfiledOrCentroided IndicatedDataType { get; }
    Polarity IonizationPolarity { get; }
    short TransportRf { get; }
    EnergyLevel EnergyLevel { get; }
  }

  public interface IMultiBinRawSampleReader : IRawSampleReader<IMultiBinExportedScan>
  {
    /// <summary>
    /// When you need a method ID for a single bin version of this feature
    /// </summary>
    string MethodIdentifierOfSingleBinEquivalent { get; }
  }

  public struct BackgroundProcessingAvailability
  {
    readonly bool canBePerformed;
    readonly string reason;

    BackgroundProcessingAvailability(bool canBePerformed, string reason)
    {
      this.canBePerformed = canBePerformed;
      this.reason = reason;
    }

    public static BackgroundProcessingAvailability Available()
    {
      return new BackgroundProcessingAvailability(true, string.Empty);
    }

    public static BackgroundProcessingAvailability NotAvailable(string reason)
    {
      return new BackgroundProcessingAvailability(false, reason);
    }

    public bool CanBePerformed { get { return this.canBePerformed; } }
    public string Reason { get { return this.reason; } }
  }

  public interface IIonMobilityCalculator
  {
    double ConvertBinToDriftTime(int bin);
    double ConvertBinToAlignedDriftTime(int bin, double mz);
    double ConvertBinToCalibratedValue(int bin, double mz, int charge, TimeSpan retentionTime);
    int ConvertDriftTimeToBin(double driftTime);
    bool HasCalibration { get; }
  }

  /// <summary>
  /// Allows us to record information about individual plugins in order to help the IMS team
  /// better understand the way in which the rawdata readers are being used.
  /// </summary>
  public interface IRecordPluginUsageData
  {
    void RecordAction(IRecordPluginUserAction userAction);
  }

  public interface IRecordPluginUserAction
  {
    string Name { get; }
    TimeSpan? TimeTaken { get; }
    IEnumerable<XAttribute> Attributes { get; }
  }

  public interface IReportPluginExceptions
  {
    void ReportException(Exception exception, string summary, string details);
  }
}
