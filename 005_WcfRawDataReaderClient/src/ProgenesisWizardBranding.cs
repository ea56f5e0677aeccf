/*
 * Supplies wizard header branding: a logo bitmap from embedded resources, no tile image, and a
 * fixed RGB header color.
 */
using System.Drawing;

namespace WcfRawDataReaderClient
{
    public class ProgenesisWizardBranding : IProvideWizardBranding
    {
        #region Implementation of IProvideWizardBranding

        public Bitmap HeaderLogo
        {
            get { return Properties.Resources.waters_wizard_header; }
        }

        public Bitmap HeaderTile
        {
            get { return null; }
        }

        public Color HeaderColor
        {
            get { return Color.FromArgb(206, 235, 234); }
        }

        #endregion
    }
}
