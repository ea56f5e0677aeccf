/*
 * Maps a fragment letter and a loss suffix to an IonType, comparing both after invariant
 * upper-casing. Only B and Y fragments are recognised, so members such as A, C or Z are never
 * produced here. Any other fragment throws ArgumentException.
 */
using System;
using System.Globalization;

namespace Pritelio.Lcms.Search
{
    public static class IonTypeConversion
    {
        public static IonType DetermineTypeFromFragmentAndLossStrings(string fragment, string loss)
        {
            string fragmentUpper = fragment.ToUpper(CultureInfo.InvariantCulture);
            // Case is ignored, so fragment "b" with loss "-h2o" gives BMinusH2O.
            if (fragmentUpper == "B")
            {
                switch (loss.ToUpper(CultureInfo.InvariantCulture))
                {
                    // An empty loss means no neutral loss. Any other non-empty loss falls to the
                    // Other member rather than throwing.
                    case "":
                        return IonType.B;
                    case "-H2O":
                        return IonType.BMinusH2O;
                    case "-NH3":
                        return IonType.BMinusNH3;
                    default:
                        return IonType.BMinusOther;
                }
            }
            if (fragmentUpper == "Y")
            {
                switch (loss.ToUpper(CultureInfo.InvariantCulture))
                {
                    case "":
                        return IonType.Y;
                    case "-H2O":
                        return IonType.YMinusH2O;
                    case "-NH3":
                        return IonType.YMinusNH3;
                    default:
                        return IonType.YMinusOther;
                }
            }
            // A null fragment throws NullReferenceException at ToUpper before reaching here, as
            // does a null loss once B or Y matched.
            throw new ArgumentException("Unknown fragment ion type.", "fragment");
        }
    }
}
