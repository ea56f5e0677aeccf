/*
 * A tolerance value with the accession and name of its unit.
 */
namespace Pritelio.Lcms.Search
{
    public interface IMassTolerance
    {
        double Value { get; }

        string UOUnitAccession { get; }

        string UOUnitName { get; }
    }
}
