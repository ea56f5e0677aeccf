/*
 * Bundles one exported scan's per-point mass, intensity and saturation arrays with its
 * description. The arrays are kept by reference, not copied, and nothing checks that their lengths
 * match.
 */
using Pritelio.RawDataReader.Interfaces;

namespace WcfRawDataReaderClient
{
    public class SingleBinExportedScan : ISingleBinExportedScan
    {
        public SingleBinExportedScan(float[] masses, float[] intensities, bool[] saturated, IScanDescription scanDescription)
        {
            Masses = masses;
            Intensities = intensities;
            Saturated = saturated;
            ScanDescription = scanDescription;
        }
        public IScanDescription ScanDescription { get; private set; }
        /// <summary>
        /// The constructor never sets this multiplier, so it stays null until a caller assigns it.
        /// </summary>
        public double? FilterStrengthMultiplier { get; set; }
        public float[] Masses { get; private set; }
        public float[] Intensities { get; private set; }
        public bool[] Saturated { get; private set; } 
    }
}
