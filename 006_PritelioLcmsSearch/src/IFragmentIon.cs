/*
 * Read-only view of one fragment ion: index, type, observed and expected mass and intensity,
 * charge, drift, and whether it was matched.
 */
using System;

namespace Pritelio.Lcms.Search
{
    public interface IFragmentIon
    {
        short Index { get; }

        IonType Type { get; }

        float Mass { get; }

        float ExpectedMass { get; }

        float Charge { get; }

        float Intensity { get; }

        float ExpectedIntensity { get; }

        float Drift { get; }

        bool IsMatched { get; }
    }
}
