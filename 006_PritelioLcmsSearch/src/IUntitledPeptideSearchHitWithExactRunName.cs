/*
 * A peptide hit tied to an exact run name and feature. It carries retention time, mass and charge,
 * score, protein, peptide, mass errors and the sequence match.
 */
using System;


namespace Pritelio.Lcms.Search
{
    public interface IUntitledPeptideSearchHitWithExactRunName
    {
        string ExactRunName { get; }

        string FeatureID { get; }

        TimeSpan RetentionTime { get; }

        IMassCharge Mass { get; }

        double Score { get; }

        IProteinInformation Protein { get; }

        IPeptideInformation Peptide { get; }

        double MassErrorDaltons { get; }

        double MassErrorPpm { get; }

        ISequenceMatch SequenceMatch { get; }
    }
}
