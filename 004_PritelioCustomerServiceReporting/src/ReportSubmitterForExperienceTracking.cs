/*
 * Submits customer experience tracking data with no user interaction by wrapping it in a minimal
 * Report and sending it through ReportSubmitter, with a notifier that ignores every failure.
 * Because contact is declined, the address check can't stop the send. If the upload is too long,
 * the retry drops the tracking data itself.
 */
namespace Pritelio.CustomerService.Reporting
{
	public static class ReportSubmitterForExperienceTracking
	{
		public static bool SubmitSilentlyViaWeb(string programName, string securityId, byte[] customerExperienceTrackingData, string changeset)
		{
			var report = new Report
			{
				Contact = Report.CreateContactNode(programName, securityId).OuterXml,
				Details = "<ExperienceTrackingReport/>",
				GetCustomerExperienceTrackingData = () => customerExperienceTrackingData
			};
			report.AddExtraDetails("Changeset", changeset);
			var reportSubmitter = new ReportSubmitter(new IgnoreNotificationsAboutSendingFail(), string.Empty, false, report, SubmissionType.Report, true);
			return reportSubmitter.SendViaWeb();
		}
	}

	public class IgnoreNotificationsAboutSendingFail : INotifyAboutReportSendingFail
	{
		public void MissingEmailAddress()
		{
		}

		public void SubmitFailedForReason(string submitTitle, string bodyText)
		{
		}

		public void UnableToOpenEmailProgram(string title)
		{
		}
	}
}
