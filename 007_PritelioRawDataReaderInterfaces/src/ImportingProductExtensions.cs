/*
 * Extension method that treats the proteomics and metabolomics ImportingProduct values as one
 * group for a single check.
 */
using System.Windows.Forms;

namespace Pritelio.RawDataReader.Interfaces
{
    public static class ImportingProductExtensions
    {
        public static bool IsWaters(this ImportingProduct importingProduct)
        {
            // Every other value returns false.
            return importingProduct == ImportingProduct.WatersProteomics || importingProduct == ImportingProduct.WatersMetabolomics;
        }
    }
}
