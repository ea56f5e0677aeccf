/*
 * Defines a modification: description, mass delta, the residues it applies to as characters,
 * accession and name, and an integer specificity.
 */
using System.Collections.Generic;

namespace Pritelio.Lcms.Search
{
    public interface IPeptideModificationDefinition
    {
        string Description { get; }

        double MassDelta { get; }

        IReadOnlyCollection<char> Residues { get; }

        string UnimodAccession { get; }

        string UnimodName { get; }

        int Specificity { get; }
    }
}
