/*
 * Names the two kinds of item an exporter reports through its ItemType property.
 */
namespace Pritelio.Lcms.Search
{
    public enum ExportedItemType
    {
        PeptideIdentification,
        DerivedFragmentSpectrum
    }
}
