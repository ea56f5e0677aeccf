using System.Collections.Generic;

namespace Pritelio.Lcms.Search
{
    public class SequenceMatch : ISequenceMatch
    {
        /// <summary>
        /// The sequence is kept as given, not copied, so a lazy or changing enumerable is
        /// re-evaluated on every read of FragmentIons.
        /// </summary>
        private readonly IEnumerable<IFragmentIon> fragmentIons;

        /// <summary>
        /// Null is accepted here and passed straight to FragmentIons.
        /// </summary>
        public SequenceMatch(IEnumerable<IFragmentIon> fragmentIons)
        {
            this.fragmentIons = fragmentIons;
        }

        /// <summary>
        /// Read-only; a different ion set needs a new SequenceMatch.
        /// </summary>
        public IEnumerable<IFragmentIon> FragmentIons { get { return fragmentIons; } }

        /// <summary>
        /// Zero-based index of start of stuff.
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// Zero-based index of end of stuff (i.e. exclusive)
        /// </summary>
        public int End { get; set; }

        public char PrecedingAminoAcid { get; set; }

        public char FollowingAminoAcid { get; set; }

        /// <summary>
        /// Fraction from 0 to 1.0 indicating the percentage of the peptide
        /// sequence that is covered by the
        /// </summary>
        public double Coverage { get; set; }

        /// <summary>
        /// A string of a multiline, pipe-delimited list of fragments supporting the identification
        /// column headers are: index, type, expected mass, mass, error (ppm), Intensity, and drift.
        /// </summary>
        public string FragmentString { get; set; }

        /// <summary>
        /// RMS error in daltons
        /// </summary>
        public double ProductRmsMassError { get; set;}

        /// <summary>
        /// RMS error in seconds
        /// </summary>
        public double ProductRmsRetentionTimeError { get; set; }
    }
}
