/*
 * Describes one scan as parallel mass, intensity and saturation arrays plus its scan description.
 */
using Pritelio.RawDataReader.Interfaces;

namespace WcfRawDataReaderClient
{
    public interface ISingleBinScanData
    {
        float[] Masses { get; }

        float[] Intensities { get; }

        bool[] Saturated { get; }

        IScanDescription ScanDescription { get; }
    }
}
