/*
 * Pairs an m/z value and an integer charge with a molecular mass.
 */
namespace Pritelio.Lcms.Search
{
    public interface IMassCharge
    {
        double MZ { get; }

        int Charge { get; }

        double MolecularMass { get; }
    }
}
