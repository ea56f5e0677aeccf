/*
 * Reports send failures to the user as message boxes owned by the given window. The
 * missing-address message goes through RightToLeftAwareMessageBox, and the other two use
 * MessageBox directly.
 */
using System.Globalization;
using System.Windows.Forms;
using Pritelio.CustomerService.Reporting.Properties;

namespace Pritelio.CustomerService.Reporting
{
	internal class TellUserAboutReportSendingFailWithMessageBox : INotifyAboutReportSendingFail
	{
		private readonly IWin32Window parentWindow;

		public TellUserAboutReportSendingFailWithMessageBox(IWin32Window parentWindow)
		{
			this.parentWindow = parentWindow;
		}

		public void MissingEmailAddress()
		{
			RightToLeftAwareMessageBox.Show(parentWindow, Resources.NoEmailAddress, Resources.MissingInformation, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		public void SubmitFailedForReason(string title, string bodyText)
		{
			MessageBox.Show(parentWindow, bodyText, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		public void UnableToOpenEmailProgram(string title)
		{
			// The body text is fixed here and puts the support address from resources in place of
			// {0}.
			var failedToSendBody = string.Format(CultureInfo.CurrentCulture, "Unable to open your email program. Try saving the report to disk and then email it to {0}",
				Resources.EmailAddress);
			MessageBox.Show(parentWindow, failedToSendBody, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
	}
}
