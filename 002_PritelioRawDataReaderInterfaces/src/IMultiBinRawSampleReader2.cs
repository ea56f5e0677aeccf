/*
 * Narrows the generic reader contract to scans whose bins stay unaggregated.
 */
namespace Pritelio.RawDataReader.Interfaces
{
    public interface IMultiBinRawSampleReader2 : IRawSampleReader2<IMultiBinExportedScan>
    {
        string MethodIdentifierOfSingleBinEquivalent { get; }
    }
}
