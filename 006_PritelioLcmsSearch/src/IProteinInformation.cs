/*
 * Protein accession, description, mass and sequence, plus its source sequence database.
 */
namespace Pritelio.Lcms.Search
{
    public interface IProteinInformation
    {
        string Accession { get; }

        string Description { get; }

        double Mass { get; }

        string Sequence { get; }

        IProteinSequenceDatabase Database { get; }
    }
}
