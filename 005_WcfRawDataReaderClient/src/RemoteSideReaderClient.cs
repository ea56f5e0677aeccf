/*
 * WCF client for the reader service. Each method forwards one call over the channel that
 * ClientBase opens for the given binding and address, so a failure on the service side surfaces
 * here as an exception. Callers open a file first, then call MoveNext and Current for each scan.
 * The namespace below holds client copies of the service's data contracts, matched to them by
 * contract name, namespace and member names.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

/// <summary>
/// Client proxy of the reader service's contract.
/// </summary>
public class RemoteSideReaderClient : ClientBase<IRemoteSideReader>, IRemoteSideReader
{
    /// <summary>
    /// The binding and address come from the caller and must match what the service listens on.
    /// </summary>
    public RemoteSideReaderClient(Binding binding, EndpointAddress remoteAddress)
        : base(binding, remoteAddress)
    {
    }

    public void Open(string fileName, byte[] parameters)
    {
        Channel.Open(fileName, parameters);
    }

    /// <summary>
    /// Reaches the service's RequiresBackgroundProcessing property through the contract's get_
    /// operation.
    /// </summary>
    public bool get_RequiresBackgroundProcessing()
    {
        return Channel.get_RequiresBackgroundProcessing();
    }

    /// <summary>
    /// Must be called, and return true, before Current gives a scan.
    /// </summary>
    public bool MoveNext()
    {
        return Channel.MoveNext();
    }

    public pritelio.wcfrawdatareaderservice.FilePreviewProxy PreviewFile(string fileName)
    {
        return Channel.PreviewFile(fileName);
    }

    /// <summary>
    /// Returns the details as XML text; ApplicationSideDictionaryScanReader parses it.
    /// </summary>
    public string GetConversionDetails()
    {
        return Channel.GetConversionDetails();
    }

    /// <summary>
    /// The arrays are serialized to the service, and the processed arrays come back in a new
    /// object.
    /// </summary>
    public pritelio.wcfrawdatareaderservice.RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, bool[] saturated, float[] lowerAreas, float[] higherAreas, System.TimeSpan retentionTime)
    {
        return Channel.PostProcessMS(masses, intensities, saturated, lowerAreas, higherAreas, retentionTime);
    }

    public pritelio.wcfrawdatareaderservice.RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, System.TimeSpan retentionTime, int scanNumber, double precursorMZ)
    {
        return Channel.PostProcessMsms(masses, intensities, retentionTime, scanNumber, precursorMZ);
    }

    public pritelio.wcfrawdatareaderservice.RemoteSideScanData Current()
    {
        return Channel.Current();
    }
}

namespace pritelio.wcfrawdatareaderservice
{
    using System;
    using System.Runtime.Serialization;
    using Pritelio.RawDataReader.Interfaces;

    /// <summary>
    /// Name and Namespace match the service's contract, so the serializer maps one type onto the
    /// other. A member renamed on one side only would arrive with its default value.
    /// </summary>
    [DataContract(Name = "RemoteSideScanData", Namespace = "http://Pritelio.WcfRawDataReaderService")]
    public class RemoteSideScanData
    {
        [DataMember]
        public RemoteSideScanDescription RemoteScanDescription { get; set; }

        /// <summary>
        /// One array per bin; ApplicationSideDictionaryScanReader joins them.
        /// </summary>
        [DataMember]
        public float[][] Masses { get; set; }

        [DataMember]
        public float[][] Intensities { get; set; }
    }

    [DataContract(Name = "RemoteSideScanDescription", Namespace = "http://Pritelio.WcfRawDataReaderService")]
    public class RemoteSideScanDescription
    {
        [DataMember]
        public int ScanNumber { get; set; }

        [DataMember]
        public TimeSpan RetentionTime { get; set; }

        [DataMember]
        public Polarity IonizationPolarity { get; set; }

        /// <summary>
        /// NaN for a full scan, as on the service side.
        /// </summary>
        [DataMember]
        public double PrecursorMz { get; set; }

        [DataMember]
        public ProfiledOrCentroided IndicatedDataType { get; set; }

        [DataMember]
        public int PercentComplete { get; set; }
    }

    [DataContract(Name = "RemoteSideProcessedMSScan", Namespace = "http://Pritelio.WcfRawDataReaderService")]
    public class RemoteSideProcessedMSScan
    {
        [DataMember]
        public float[] Masses { get; set; }

        [DataMember]
        public float[] Intensities { get; set; }

        [DataMember]
        public bool[] Saturated { get; set; }

        [DataMember]
        public float[] LowerAreas { get; set; }

        [DataMember]
        public float[] HigherAreas { get; set; }

        [DataMember]
        public TimeSpan RetentionTime { get; set; }
    }

    [DataContract(Name = "RemoteSideProcessedMsmsScan", Namespace = "http://Pritelio.WcfRawDataReaderService")]
    public class RemoteSideProcessedMsmsScan
    {
        [DataMember]
        public double[] Masses { get; set; }

        [DataMember]
        public double[] Intensities { get; set; }

        [DataMember]
        public TimeSpan RetentionTime { get; set; }

        [DataMember]
        public int ScanNumber { get; set; }

        [DataMember]
        public double PrecursorMz { get; set; }
    }

    /// <summary>
    /// The answer of PreviewFile, which nothing calls.
    /// </summary>
    [DataContract(Name = "FilePreviewProxy", Namespace = "http://Pritelio.WcfRawDataReaderService")]
    public class FilePreviewProxy
    {
    }
}
