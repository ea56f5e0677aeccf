/*
 * Lets crash reporting run without showing a window: each created dialog, when shown, hands its
 * current Report to the shared callback.
 */
using System;
using System.Windows.Forms;

namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// Hands the report to a callback instead of showing UI; the program name is ignored and every
	/// dialog shares the same action.
	/// </summary>
	public class ServiceCrashReportDialogFactory : ICreateCrashReportDialogs
	{
		private readonly Action<Report> action;

		public ServiceCrashReportDialogFactory(Action<Report> action)
		{
			this.action = action;
		}

		public ICrashReportDialog CreateCrashReportDialog(string programName)
		{
			return new ServiceCrashReportDialog(action);
		}

		public IWpfDialog CreateWpfSubmitCrashReportDialog(Report crashReport)
		{
			return new ServiceCrashReportDialog(action) { Report = crashReport };
		}

		public IWinFormsDialog CreateWinFormsSubmitCrashReportDialog(Report crashReport)
		{
			return new ServiceCrashReportDialog(action) { Report = crashReport };
		}

		private class ServiceCrashReportDialog : ICrashReportDialog, IWinFormsDialog, IWpfDialog
		{
			private readonly Action<Report> action;

			public ServiceCrashReportDialog(Action<Report> action)
			{
				this.action = action;
			}

			public DialogResult ShowDialog()
			{
				// The callback's outcome isn't checked, and both ShowDialog versions report OK or
				// true whatever it does. A dialog from CreateCrashReportDialog passes null unless
				// Report is set first.
				action(Report);
				return DialogResult.OK;
			}
			bool? IWpfDialog.ShowDialog()
			{
				action(Report);
				return true;
			}

			public Report Report { get; set; }
		}
	}
}
