namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// Creates this part's own dialogs: SubmitForm, and SubmitReportView for WPF programs.
	/// </summary>
	public class CrashReportDialogFactory : ICreateCrashReportDialogs
	{
		public ICrashReportDialog CreateCrashReportDialog(string programName)
		{
			return new SubmitForm();
		}

		public IWpfDialog CreateWpfSubmitCrashReportDialog(Report crashReport)
		{
			return new SubmitReportView { ViewModel = new SubmitReportViewModel(crashReport, SubmissionType.Report) };
		}

		public IWinFormsDialog CreateWinFormsSubmitCrashReportDialog(Report crashReport)
		{
			return new SubmitForm { Report = crashReport };
		}
	}
}
