/*
 * A precursor feature to identify: isotopes, ID, m/z, charge, retention time and drift bin range,
 * with abundance looked up per run.
 */
using System;
using System.Collections.Generic;

namespace Pritelio.Lcms.Search
{
    public interface IPrecursorToIdentify
    {
        IEnumerable<IPrecursorIsotope> Isotopes { get; }

        string FeatureID { get; }

        double MZ { get; }

        int Charge { get; }

        TimeSpan RetentionTime { get; }

        short StartDriftBin { get; }

        short EndDriftBin { get; }

        double NormalizedAbundance(IRun run);
    }
}
