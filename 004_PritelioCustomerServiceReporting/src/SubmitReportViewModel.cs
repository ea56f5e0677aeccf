/*
 * View model for the WPF submit window. It holds the user's choices as change-notifying
 * properties, loads the contact settings on construction and builds a ReportSubmitter from the
 * current values for each send. Contact settings are saved on every send: before the web and file
 * sends, and after the email hand-off. During a web send, the submitter's cursor hooks switch the
 * Cursor property to Wait and back to Arrow.
 */
using System.Windows.Input;
using System.Windows.Interop;
using Pritelio.Atlanta.MVVM;
using Pritelio.CustomerService.Reporting.Properties;

namespace Pritelio.CustomerService.Reporting
{
	public class SubmitReportViewModel : BindableObject
	{
		private readonly Report report;
		private readonly SubmissionType submissionType;
		private Cursor cursor = Cursors.Arrow;
		private bool includeComputerSpecification = true;
		private bool agreeToBeContacted = true;
		private string emailAddress = string.Empty;
		private string userDetailsText = string.Empty;

		public SubmitReportViewModel(Report report, SubmissionType submissionType)
		{
			// Upgrade runs before the settings below are read, so migrated values are used when an
			// upgrade is due.
			SettingsAccess.Upgrade();
			this.report = report;
			this.submissionType = submissionType;
			// A FailedSubmitRequest always starts with contact declined, whatever the stored
			// setting; other types use the stored choice.
			AgreeToBeContacted = submissionType != SubmissionType.FailedSubmitRequest && Settings.Default.Contactable;
			EmailAddress = Settings.Default.EmailAddress;
		}

		private void SaveContactDetails()
		{
			Settings.Default.Contactable = AgreeToBeContacted;
			Settings.Default.EmailAddress = EmailAddress;
			SettingsAccess.SaveSettings();
		}

		public bool SubmitViaWeb(HwndSource owner)
		{
			SaveContactDetails();
			return MakeReportSubmitter(owner).SendViaWeb();
		}

		public void SubmitViaEmail(HwndSource owner)
		{
			MakeReportSubmitter(owner).SendViaEmail();
			SaveContactDetails();
		}

		public bool SubmitViaFile(HwndSource owner)
		{
			SaveContactDetails();
			return MakeReportSubmitter(owner).SendViaFile();
		}

		public Cursor Cursor
		{
			get
			{
				return cursor;
			}
			set
			{
				// Setters raise PropertyChanged only when the value really changes; every property
				// below follows the same pattern.
				if (cursor != value)
				{
					cursor = value;
					RaisePropertyChanged(() => Cursor);
				}
			}
		}

		private ReportSubmitter MakeReportSubmitter(HwndSource owner)
		{
			// Message boxes get their owner from the window handle through Control.FromHandle.
			var notifyAboutReportSendingFail = new TellUserAboutReportSendingFailWithMessageBox(System.Windows.Forms.Control.FromHandle(owner.Handle));
			return new ReportSubmitter(notifyAboutReportSendingFail,
				EmailAddress, AgreeToBeContacted, report, submissionType, IncludeComputerSpecification)
			{
				BeginSleepCursor = () => { Cursor = Cursors.Wait; },
				EndSleepCursor = () => { Cursor = Cursors.Arrow; },
				UserDetailsText = UserDetailsText
			};
		}

		public bool IncludeComputerSpecification
		{
			get
			{
				return includeComputerSpecification;
			}
			set
			{
				if (includeComputerSpecification != value)
				{
					includeComputerSpecification = value;
					RaisePropertyChanged(() => IncludeComputerSpecification);
				}
			}
		}

		public bool AgreeToBeContacted
		{
			get
			{
				return agreeToBeContacted;
			}
			set
			{
				if (agreeToBeContacted != value)
				{
					agreeToBeContacted = value;
					RaisePropertyChanged(() => AgreeToBeContacted);
				}
			}
		}

		public string EmailAddress
		{
			get
			{
				return emailAddress;
			}
			set
			{
				if (emailAddress != value)
				{
					emailAddress = value;
					RaisePropertyChanged(() => EmailAddress);
				}
			}
		}

		public string UserDetailsText
		{
			get { return userDetailsText; }
			set
			{
				if (userDetailsText != value)
				{
					userDetailsText = value;
					RaisePropertyChanged(() => UserDetailsText);
				}
			}
		}

		public SubmissionType SubmissionType { get { return submissionType; } }
	}
}
