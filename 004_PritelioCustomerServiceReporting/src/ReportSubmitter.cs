/*
 * Sends a Report by web, email or file after copying the user's contact details into it. Each Send
 * method first runs PrepareToSendReport, which can refuse the send and tell the injected notifier.
 * Failed web and email sends are reported through that notifier too, while a failed file save is
 * only returned. The report is shared, mutable state that this class writes to.
 */
using System;
using System.Globalization;

namespace Pritelio.CustomerService.Reporting
{
	public class ReportSubmitter
	{
		private readonly INotifyAboutReportSendingFail notifyAboutReportSendingFail;
		private readonly string userEmailAddress;
		private readonly bool agreeToBeContacted;
		private readonly Report report;
		private readonly SubmissionType submissionType;
		private readonly string emailSubject;
		private readonly string submitFailedText;

		public ReportSubmitter(INotifyAboutReportSendingFail notifyAboutReportSendingFail, string userEmailAddress,
			bool agreeToBeContacted, Report report, SubmissionType submissionType, bool includeComputerSpecification)
		{
			this.notifyAboutReportSendingFail = notifyAboutReportSendingFail;
			this.userEmailAddress = userEmailAddress;
			this.agreeToBeContacted = agreeToBeContacted;
			this.report = report;
			this.submissionType = submissionType;
			// A null report is accepted here, which lets a submitter be built just to read
			// SubmitTitle; the Send methods need a report.
			if (report != null)
			{
				report.IncludeMachineSpecification = includeComputerSpecification;
			}

			var requestOrReport = submissionType == SubmissionType.Report ? Properties.Resources.ReportWord : Properties.Resources.RequestWord;
			emailSubject = string.Format(CultureInfo.CurrentCulture, Properties.Resources.EmailSubject, requestOrReport);
			submitFailedText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.SubmitFailed, requestOrReport);
		}

		public Action BeginSleepCursor { get; set; }
		public Action EndSleepCursor { get; set; }

		public string UserDetailsText { get; set; }

		private bool PrepareToSendReport()
		{
			// Only a Report the user agreed to be contacted about needs an address. For example,
			// Report with agree = true and address "" stops here with MissingEmailAddress, while a
			// request with the same inputs goes on and stores the empty address.
			if (submissionType == SubmissionType.Report && agreeToBeContacted && string.IsNullOrEmpty(userEmailAddress))
			{
				notifyAboutReportSendingFail.MissingEmailAddress();
				return false;
			}

			if (agreeToBeContacted)
			{
				report.SetEmailAddress(userEmailAddress);
			}

			if (!string.IsNullOrWhiteSpace(UserDetailsText))
			{
				report.AddExtraDetailsToWriteAsBase64("UserDetails", UserDetailsText);
			}

			return true;
		}

		public string SubmitTitle
		{
			get
			{
				string submissionTypeText;
				if (submissionType == SubmissionType.Report)
				{
					submissionTypeText = Properties.Resources.ReportSubmitTitle;
				}
				else
				{
					submissionTypeText = Properties.Resources.RequestSubmitTitle;
				}
				return submissionTypeText;
			}
		}

		public bool SendViaWeb()
		{
			if (!PrepareToSendReport())
			{
				return false;
			}

			bool success;
			// The cursor hooks are optional. EndSleepCursor runs in the finally block, so the
			// cursor is reset even when ReportViaWeb throws an exception not caught here.
			if (BeginSleepCursor != null)
			{
				BeginSleepCursor();
			}
			try
			{
				success = report.ReportViaWeb();
			}
			catch (MaximumLengthExceededException)
			{
				// An oversize upload is retried once without the experience tracking data. The
				// delegate is cleared on the shared report, so later sends from it also lack that
				// data, and a second overflow simply counts as failure.
				try
				{
					report.GetCustomerExperienceTrackingData = null;
					success = report.ReportViaWeb();
				}
				catch (MaximumLengthExceededException)
				{
					success = false;
				}
			}
			finally
			{
				if (EndSleepCursor != null)
				{
					EndSleepCursor();
				}
			}

			// The failure notice comes after the cursor is restored; exceptions other than the
			// length one skip it and propagate.
			if (!success)
			{
				notifyAboutReportSendingFail.SubmitFailedForReason(SubmitTitle, submitFailedText);
			}

			return success;
		}

		public void SendViaEmail()
		{
			if (!PrepareToSendReport())
			{
				return;
			}

			var success = report.ReportViaMailto(Properties.Resources.EmailAddress, emailSubject, Properties.Resources.EmailNote, DefaultFileName);
			if (!success)
			{
				notifyAboutReportSendingFail.UnableToOpenEmailProgram(SubmitTitle);
			}
		}

		public bool SendViaFile()
		{
			if (!PrepareToSendReport())
			{
				return false;
			}

			// False when the user cancels the save dialog or the file can't be written.
			return report.ReportToFile(DefaultFileName);
		}

		private string DefaultFileName
		{
			get
			{
				if (submissionType == SubmissionType.Report)
				{
					return Properties.Resources.DefaultReportFilename;
				}

				return Properties.Resources.DefaultRequestFilename;
			}
		}
	}
}
