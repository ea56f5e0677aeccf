namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// Tells the user why a report could not be sent.
	/// </summary>
	public interface INotifyAboutReportSendingFail
	{
		void MissingEmailAddress();
		void SubmitFailedForReason(string title, string bodyText);
		void UnableToOpenEmailProgram(string title);
	}
}
