/*
 * Describes a protein sequence database by FASTA file name, name, version, and format accession
 * and name.
 */
using System;

namespace Pritelio.Lcms.Search
{
    public interface IProteinSequenceDatabase
    {
        string FastaFileName { get; }

        string Name { get; }

        string Version { get; }

        string PsiFormatAccession { get; }

        string PsiFormatName { get; }
    }
}
