namespace Pritelio.RawDataReader.Interfaces
{
    /// <summary>
    /// Represents a scan that has aggregated its data (if multiple bins), irrespective of whether the underlying data is profile or centroid.
    /// </summary>
    public interface ISingleBinExportedScan : IExportedScan
    {
        /// <summary>
        /// The three arrays are parallel: each index describes one peak.
        /// </summary>
        float[] Masses { get; }
        float[] Intensities { get; }
        bool[] Saturated { get; }
    }

    /// <summary>
    /// Unknown is the first member, so it is the default value of the enum.
    /// </summary>
    public enum ImportingProduct
    {
        Unknown,
        Proteomics,
        SmallMolecules,
    }
}
