/*
 * Turns exceptions into crash-report dialogs. Start hooks the process's unhandled-exception event
 * and the ExceptionsToReport stream. ReportException builds a Report from the program's contact
 * node and an XML description of the exception, then shows it in a dialog made by the factory.
 */
using System;
using System.Xml.Linq;
using Pritelio.Atlanta.Extensions;

namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// Once started, shows a crash report for each unhandled exception of the process and for
	/// each exception that the checked wrappers send to ExceptionsToReport.
	/// </summary>
	public class UnhandledExceptionReporter
	{
		/// <summary>
		/// Namespace of the exception, message and stack_trace elements in the report details.
		/// </summary>
		private static readonly XNamespace crashReport = "urn://crs.pritelio.com/codebase/crashreport/1.0";
		private readonly string programName;
		private readonly ICreateCrashReportDialogs dialogFactory;

		public UnhandledExceptionReporter(string programName)
			: this(programName, new CrashReportDialogFactory())
		{
		}

		public UnhandledExceptionReporter(string programName, ICreateCrashReportDialogs dialogFactory)
		{
			this.programName = programName;
			this.dialogFactory = dialogFactory;
		}

		public void Start()
		{
			// ExceptionObject need not be an Exception; the as-cast then gives null, which
			// ReportException ignores.
			AppDomain.CurrentDomain.UnhandledException += (sender, e) => ReportException(e.ExceptionObject as Exception);
			// Calling Start again adds a second handler and subscription, so each exception would
			// be shown twice.
			ExtensionsForReportingExceptions.ExceptionsToReport.Subscribe(ReportException);
		}

		private void ReportException(Exception exception)
		{
			if (exception == null)
			{
				return;
			}
			// stack_trace holds the exception's ToString, which includes its type, message, stack
			// trace and inner exceptions.
			var report = new Report
			{
				Contact = Report.CreateContactNode(programName, null).OuterXml,
				Details = new XElement(crashReport + "exception",
					new XAttribute("type", exception.GetType().FullName),
					new XElement(crashReport + "message", exception.Message),
					new XElement(crashReport + "stack_trace", exception.ToString())).ToString()
			};
			// A new dialog is made for each exception, and ShowDialog blocks the reporting thread
			// until it closes.
			var dialog = dialogFactory.CreateCrashReportDialog(programName);
			dialog.Report = report;
			dialog.ShowDialog();
		}
	}
}
