namespace Pritelio.RawDataReader.Interfaces
{
    /// <summary>
    /// Represents multi-bin scan that has not had its data aggregated.
    /// </summary>
    public interface IMultiBinExportedScan : IExportedScan
    {
        /// <summary>
        /// The outer index selects the bin; each inner set of arrays is parallel, as in the
        /// single-bin scan.
        /// </summary>
        float[][] Masses { get; }
        float[][] Intensities { get; }
        bool[][] Saturated { get; }
    }
}
