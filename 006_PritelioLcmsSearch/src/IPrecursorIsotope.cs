/*
 * An isotope's m/z window and the spectrum index range it spans.
 */
namespace Pritelio.Lcms.Search
{
    public interface IPrecursorIsotope
    {
        double StartMz { get; }

        double EndMz { get; }

        int StartSpectrumIndex { get; }

        int EndSpectrumIndex { get; }
    }
}
