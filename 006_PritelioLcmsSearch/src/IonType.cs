/*
 * Fragment ion kinds backed by short, numbered from 0 in declared order.
 */
namespace Pritelio.Lcms.Search
{
    public enum IonType : short
    {
        B,
        BMinusH2O,
        BMinusNH3, BMinusOther,
        Y, YMinusH2O, YMinusNH3, YMinusOther,
        Unknown, A, AMinusH2O, AMinusNH3, C,
        W, Z, ZPlusH, ZPlus2H
    }
}
