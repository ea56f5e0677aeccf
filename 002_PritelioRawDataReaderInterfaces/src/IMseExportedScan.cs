using System;
using System.Diagnostics.CodeAnalysis;


namespace Pritelio.RawDataReader.Interfaces
{
    public interface IExportedScan
    {
        IScanDescription ScanDescription { get; }

        /// <summary>
        /// Settable and nullable, so it can be left unset or changed after the scan is read.
        /// </summary>
        double? FilterStrengthMultiplier { get; set; }
    }

    public interface IProcessedMsScan
    {
        /// <summary>
        /// These arrays are parallel: each index holds values for the same m/z entry.
        /// </summary>
        float[] Masses { get; }
        float[] Intensities { get; }
        bool[] Saturated { get; }

        /// <summary>
        /// The area of IMS space covered for this m/z value
        /// </summary>
        float[] LowerAreas { get; }
        /// <summary>
        /// The area of IMS space covered for this m/z value
        /// </summary>
        float[] HigherAreas { get; }

        /// <summary>
        /// The extent of the ion mobility space covered.
        /// </summary>
        short[] LowestBin { get; }
        /// <summary>
        /// The extent of the ion mobility space covered.
        /// </summary>
        short[] HighestBin { get; }

        /// <summary>
        /// The bin with the highest intensity within the associated span
        /// </summary>
        short[] MostIntenseBin { get; }

        TimeSpan RetentionTime { get; }
    }

    public interface IProcessedMsmsScan
    {
        /// <summary>
        /// Masses are double precision here, unlike the float arrays of MS scans.
        /// </summary>
        double[] Masses { get; }
        double[] Intensities { get; }
        TimeSpan RetentionTime { get; }
        int ScanNumber { get; }
        double PrecursorMz { get; }
    }

    /// <summary>
    /// Describes each scan in a run.
    /// </summary>
    public interface IScanDescription
    {
        TimeSpan RetentionTime { get; }

        int ScanNumber { get; }

        /// <summary>
        /// PercentComplete and PrecursorMz are settable, so they can be filled in after the
        /// description is created.
        /// </summary>
        int PercentComplete { get; set; }

        double PrecursorMz { get; set; }

        ProfiledOrCentroided IndicatedDataType { get; }

        Polarity IonizationPolarity { get; }

        /// <summary>
        /// Short value, as with the ion mobility bin numbers.
        /// </summary>
        short TransportRf { get; }

        EnergyLevel EnergyLevel { get; }
    }
}
