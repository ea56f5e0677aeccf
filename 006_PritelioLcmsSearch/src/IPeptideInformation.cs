/*
 * Describes a peptide by sequence, calculated molecular mass and the variable modifications
 * applied to it.
 */
using System.Collections.Generic;

namespace Pritelio.Lcms.Search
{
    public interface IPeptideInformation
    {
        double CalculatedMolecularMass { get; }

        string Sequence { get; }

        IEnumerable<IPeptideModification> VariableModifications { get; }
    }
}
