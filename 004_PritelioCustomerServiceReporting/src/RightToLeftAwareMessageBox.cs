using System.Globalization;
using System.Windows.Forms;

namespace Pritelio.CustomerService.Reporting
{
	public static class RightToLeftAwareMessageBox
	{
		/// <summary>
		/// Reads right to left when the owner control does, or, without one, when the UI culture
		/// does.
		/// </summary>
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			var control = owner as Control;
			var rightToLeft = control != null
				? control.RightToLeft == RightToLeft.Yes
				: CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
			var options = rightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
			return MessageBox.Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, options);
		}
	}
}
