namespace Pritelio.RawDataReader.Interfaces
{
    /// <summary>
    /// A reader plug-in whose scans have their data aggregated into a single bin.
    /// </summary>
    public interface ISingleBinRawSampleReader2 : IRawSampleReader2<ISingleBinExportedScan>
    {
    }
}
