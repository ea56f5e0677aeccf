/*
 * One spectrum to search: feature ID, run name, scan retention time, precursor m/z, and peaks as
 * pairs of doubles.
 */
using System;
using System.Collections.Generic;

namespace Pritelio.Lcms.Search
{
    public interface ISearchableSpectrum
    {
        string FeatureID { get; }

        string RunName { get; }

        TimeSpan ScanRetentionTime { get; }

        double ScanPrecursorMz { get; }

        IEnumerable<Tuple<double, double>> Peaks { get; }
    }
}
