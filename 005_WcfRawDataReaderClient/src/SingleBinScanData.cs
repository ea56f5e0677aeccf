/*
 * Holds one scan's mass, intensity and saturation arrays with its description, all set once in the
 * constructor. It has the same shape as SingleBinExportedScan but lacks the filter strength
 * multiplier.
 */
namespace WcfRawDataReaderClient
{
    using Pritelio.RawDataReader.Interfaces;

    public class SingleBinScanData : ISingleBinScanData
    {
        public SingleBinScanData(float[] masses, float[] intensities, bool[] saturated, IScanDescription scanDescription)
        {
            Masses = masses;
            Intensities = intensities;
            Saturated = saturated;
            ScanDescription = scanDescription;
        }

        /// <summary>
        /// The arrays are stored by reference, so a caller's later edits show through these
        /// properties.
        /// </summary>
        public float[] Masses { get; private set; }

        public float[] Intensities { get; private set; }

        public bool[] Saturated { get; private set; }

        public IScanDescription ScanDescription { get; private set; }
    }
}
