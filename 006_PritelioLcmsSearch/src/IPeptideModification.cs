/*
 * One modification placed at an integer position, pointing to its definition.
 */
namespace Pritelio.Lcms.Search
{
    public interface IPeptideModification
    {
        string Description { get; }

        int Position { get; }

        IPeptideModificationDefinition Definition { get; }
    }
}
