/*
 * Holds one fragment ion's type, index, expected and observed mass, charge, intensities, drift and
 * a matched flag as plain settable properties with no checks.
 */
using System;

namespace Pritelio.Lcms.Search
{
    public class FragmentIon : IFragmentIon
    {
        public Int16 Index { get;set;}
        public IonType Type { get;set;}
        public Single ExpectedMass { get;set;}
        public Single Mass { get; set; }
        public Single Charge { get; set; }
        public Single Intensity { get; set; }
        public Single ExpectedIntensity { get; set; }
        public Single Drift { get; set; }
        public Boolean IsMatched { get; set; }
    }
}
