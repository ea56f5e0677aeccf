using System;

namespace Pritelio.RawDataReader.Interfaces
{
    /// <summary>
    /// To be implemented by plugins whose readers record an ion mobility dimension.
    /// </summary>
    public interface IIonMobilityCalculator
    {
        double ConvertBinToDriftTime(int bin);

        /// <summary>
        /// The aligned and calibrated results depend on m/z, and the calibrated one also on charge
        /// and retention time.
        /// </summary>
        double ConvertBinToAlignedDriftTime(int bin, double mz);

        double ConvertBinToCalibratedValue(int bin, double mz, int charge, TimeSpan retentionTime);

        /// <summary>
        /// Converts drift time back to a bin number.
        /// </summary>
        int ConvertDriftTimeToBin(double driftTime);

        bool HasCalibration { get; }
    }
}
