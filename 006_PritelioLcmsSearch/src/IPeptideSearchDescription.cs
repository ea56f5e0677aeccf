/*
 * Identifies a peptide search by Guid and gives it a description.
 */
using System;

namespace Pritelio.Lcms.Search
{
    public interface IPeptideSearchDescription
    {
        Guid Id { get; }

        string Description { get; }
    }
}
