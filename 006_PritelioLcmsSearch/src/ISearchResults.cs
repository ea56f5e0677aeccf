/*
 * Output of one search: peptide hits tagged with exact run names. Alongside them come the
 * databases, fixed and variable modifications, precursor and fragment tolerances, and a flag for
 * sharing hits across charge states.
 */
using System.Collections.Generic;

namespace Pritelio.Lcms.Search
{
    public interface ISearchResults
    {
        IEnumerable<IUntitledPeptideSearchHitWithExactRunName> PeptideHits { get; }

        IReadOnlyCollection<IProteinSequenceDatabase> Databases { get; }

        IReadOnlyCollection<IPeptideModificationDefinition> FixedModifications { get; }

        IReadOnlyCollection<IPeptideModificationDefinition> VariableModifications { get; }

        IMassTolerance PrecursorTolerance { get; }

        IMassTolerance FragmentTolerance { get; }

        bool ShareHitsAcrossChargeStates { get; }
    }
}
