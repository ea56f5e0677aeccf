/*
 * Yields searchable spectra, reporting progress as a double through the supplied callback.
 */
using System;
using System.Collections.Generic;

namespace Pritelio.Lcms.Search
{
    public interface ISearchableSpectrumCollection
    {
        IEnumerable<ISearchableSpectrum> GetSearchableSpectra(Action<double> progress);
    }
}
