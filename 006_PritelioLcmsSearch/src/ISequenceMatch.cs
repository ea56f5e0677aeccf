/*
 * A sequence match: fragment ions, start and end with flanking amino acids, coverage, a fragment
 * string, and product RMS mass and retention-time errors.
 */
using System.Collections.Generic;

namespace Pritelio.Lcms.Search
{
    public interface ISequenceMatch
    {
        IEnumerable<IFragmentIon> FragmentIons { get; }

        int Start { get; }

        int End { get; }

        char PrecedingAminoAcid { get; }

        char FollowingAminoAcid { get; }

        double Coverage { get; }

        string FragmentString { get; }

        double ProductRmsMassError { get; }

        double ProductRmsRetentionTimeError { get; }
    }
}
