using System.Windows.Forms;

namespace Pritelio.CustomerService.Reporting
{
	public interface IWinFormsDialog
	{
		DialogResult ShowDialog();
	}

	public interface IWpfDialog
	{
		bool? ShowDialog();
	}

	/// <summary>
	/// Shows a crash report, set before ShowDialog, to the user.
	/// </summary>
	public interface ICrashReportDialog
	{
		Report Report { get; set; }
		DialogResult ShowDialog();
	}

	public interface ICreateCrashReportDialogs
	{
		ICrashReportDialog CreateCrashReportDialog(string programName);
		IWpfDialog CreateWpfSubmitCrashReportDialog(Report crashReport);
		IWinFormsDialog CreateWinFormsSubmitCrashReportDialog(Report crashReport);
	}
}
