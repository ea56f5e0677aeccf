/*
 * Drives the customer reporting library end to end: SubmitForm and its buttons, ReportSubmitter
 * over the web, by email and by file, report encryption, and crash reports from unhandled
 * exceptions. Helpers start a local report service whose folder receives one file per stored
 * report. CloseDialogsDuring runs an action, closes each dialog it raises, and returns one text
 * per dialog. RecordingNotifier takes the place of the user-facing failure notices, so tests can
 * assert which notice was given and how often.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Windows.Forms;
using Pritelio.Atlanta.Extensions;
using Pritelio.CustomerService.Reporting;
using Xunit;

namespace Tests
{
    public class ReportingTests
    {
        private class RecordingNotifier : INotifyAboutReportSendingFail
        {
            /// <summary>
            /// Each notice appends one text, in call order.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public void MissingEmailAddress() { Calls.Add("missing address"); }
            public void SubmitFailedForReason(string title, string bodyText) { Calls.Add(title + ": " + bodyText); }
            public void UnableToOpenEmailProgram(string title) { Calls.Add("no email program"); }
        }

        private static string Decrypt(byte[] encrypted)
        {
            var decrypted = new MemoryStream();
            ReportEncryption.DecryptToStream(encrypted, decrypted);
            // Report text is UTF-16, and a leading byte order mark survives decoding as U+FEFF, so
            // it is trimmed before comparing.
            return Encoding.Unicode.GetString(decrypted.ToArray()).TrimStart('\uFEFF');
        }

        private static SubmitForm ShowForm(Report report, SubmissionType type = SubmissionType.Report)
        {
            var form = new SubmitForm { Report = report, SubmissionType = type };
            form.Show();
            // Every form starts with the computer specification excluded.
            Helpers.Find<CheckBox>(form, "includeComputerSpecification").Checked = false;
            return form;
        }

        [Fact]
        public void SubmitFormSendsOverTheInternetAndShowsTheServicesPopup()
        {
            var folder = Helpers.StartReportService();
            var form = ShowForm(Helpers.SampleReport());
            Helpers.Find<CheckBox>(form, "contactable").Checked = false;
            // Clicking web sends the report, shows the service's response and disposes the form.
            // The response names the file the service stored.
            var shown = Helpers.CloseDialogsDuring(() => Helpers.Find<Button>(form, "web").PerformClick());

            Assert.True(form.IsDisposed);
            var stored = folder.GetFiles().Single();
            Assert.Contains("<SampleDetails>sample</SampleDetails>", File.ReadAllText(stored.FullName));
            Assert.Equal(new[] { "Response: Thank you. Your report was stored as " + stored.Name + ". | OK" }, shown);
        }

        [Fact]
        public void AgreeingToBeContactedWithoutAnAddressSendsNothing()
        {
            var folder = Helpers.StartReportService();
            var form = ShowForm(Helpers.SampleReport());
            Helpers.Find<CheckBox>(form, "contactable").Checked = true;
            Helpers.Find<TextBox>(form, "emailAddress").Text = "";
            // Consenting to contact with an empty address stops the send: the form stays open, the
            // service stores nothing, and only the Missing Information dialog appears.
            var shown = Helpers.CloseDialogsDuring(() => Helpers.Find<Button>(form, "web").PerformClick());

            Assert.False(form.IsDisposed);
            Assert.Empty(folder.GetFiles());
            Assert.Equal(new[] { "Missing Information: OK" }, shown);
            form.Close();
        }

        [Fact]
        public void RequestModeHidesTheContactFieldsAndChoicesAreSaved()
        {
            var report = ShowForm(Helpers.SampleReport());
            var request = ShowForm(Helpers.SampleReport(), SubmissionType.Request);
            Assert.Equal("Submit Request", request.Text);
            Assert.Equal("Send the request over the internet.", Helpers.Find<Label>(request, "webLabel").Text);
            Assert.False(Helpers.Find<CheckBox>(request, "contactable").Visible);
            Assert.True(Helpers.Find<CheckBox>(report, "contactable").Visible);
            // Request mode hides the contact fields, so the form is shorter.
            Assert.True(request.Height < report.Height);
            foreach (var saveLabel in new[] { report, request }.Select(f => Helpers.Find<Label>(f, "saveLabel")))
            {
                Assert.EndsWith("later.", saveLabel.Text);
                // The save label must fit: its preferred height at its current width may not
                // exceed its actual height.
                Assert.True(saveLabel.GetPreferredSize(new System.Drawing.Size(saveLabel.Width, 0)).Height <= saveLabel.Height, saveLabel.Text + " is cut off");
            }
            request.Close();

            Helpers.Find<CheckBox>(report, "contactable").Checked = false;
            Helpers.Find<TextBox>(report, "emailAddress").Text = "user@example.org";
            // Closing the form saves the contact choice and address to the reporting settings.
            report.Close();
            Assert.Equal(false, Helpers.ReportingSettings()["Contactable"]);
            Assert.Equal("user@example.org", Helpers.ReportingSettings()["EmailAddress"]);
        }

        [Fact]
        public void SendViaEmailWritesTheReportOrTellsTheUser()
        {
            var form = ShowForm(Helpers.SampleReport());
            Helpers.Find<CheckBox>(form, "contactable").Checked = false;
            // Going one second back allows for timestamp resolution, and the time filter ignores
            // older CustomerReport files in the temp folder.
            var before = DateTime.Now.AddSeconds(-1);
            var shown = Helpers.CloseDialogsDuring(() => Helpers.Find<Button>(form, "email").PerformClick());

            var written = new DirectoryInfo(Path.GetTempPath()).GetFiles("CustomerReport*.enc").Where(f => f.LastWriteTime >= before).ToList();
            Assert.Single(written);
            Assert.Contains("<SampleDetails>sample</SampleDetails>", Decrypt(File.ReadAllBytes(written[0].FullName)));
            // Mono's message box draws its text, so only the caption and button are seen.
            Assert.All(shown, text => Assert.Equal("Submit Report: OK", text));
            // Removes the encrypted file so later runs see only their own output.
            written[0].Delete();
            form.Close();
        }

        [Fact]
        public void SavedReportDecryptsToTheReportText()
        {
            var report = Helpers.SampleReport();
            report.IncludeMachineSpecification = false;
            var file = new MemoryStream();
            // ReportToFile encrypts into the stream the factory returns, and decrypting gives back
            // ReportText exactly. A factory that returns null makes it return false.
            Assert.True(report.ReportToFile(() => file));
            Assert.Equal(report.ReportText, Decrypt(file.ToArray()));
            Assert.False(report.ReportToFile(() => null));
        }

        [Fact]
        public void ReportTextHoldsExtraDetailsAndTheAddressOnlyWithConsent()
        {
            var report = Helpers.SampleReport();
            report.AddExtraDetails("Plain", "a < b");
            report.AddExtraDetailsToWriteAsBase64("Coded", "hidden");
            var saved = true;
            // Whitespace-only UserDetailsText adds no UserDetails node, and with contactable false
            // the address stays out of the report text. SendViaFile returns false here once its
            // one dialog is closed.
            var shown = Helpers.CloseDialogsDuring(() => saved = new ReportSubmitter(new RecordingNotifier(), "user@example.org", false, report, SubmissionType.Report, false) { UserDetailsText = "  " }
                .SendViaFile());
            Assert.False(saved);
            Assert.Single(shown);
            // Plain extra details are XML-escaped; coded ones hold the base64 of their UTF-8
            // bytes.
            Assert.Contains("<Plain>a &lt; b</Plain>", report.ExtraDetails);
            Assert.Contains("<Coded>" + Convert.ToBase64String(Encoding.UTF8.GetBytes("hidden")) + "</Coded>", report.ExtraDetails);
            Assert.DoesNotContain("UserDetails", report.ExtraDetails);
            Assert.DoesNotContain("user@example.org", report.ReportText);
            Assert.Contains("<crp:dongle>42</crp:dongle>", report.Contact);

            var notifier = new RecordingNotifier();
            Helpers.CloseDialogsDuring(() => new ReportSubmitter(notifier, "", true, report, SubmissionType.Request, false) { UserDetailsText = "details" }.SendViaFile());
            // A request with consent but no address gives no notifier call.
            Assert.Empty(notifier.Calls);
            Helpers.CloseDialogsDuring(() => new ReportSubmitter(notifier, "user@example.org", true, report, SubmissionType.Report, false).SendViaFile());
            // With consent and an address, the report includes the address. The UserDetails node
            // added by the request above remains in ExtraDetails.
            Assert.Contains("<EmailAddress>user@example.org</EmailAddress>", report.ReportText);
            Assert.Contains("<UserDetails>", report.ExtraDetails);
        }

        [Fact]
        public void OversizedRequestIsRetriedWithoutTrackingData()
        {
            // The service is started with a limit of 20000, and 30000 bytes of tracking data push
            // the first attempt over. The submitter resends without tracking data and succeeds.
            // The stored text records the size error, and the user gets no notice.
            var folder = Helpers.StartReportService(20000);
            var report = Helpers.SampleReport();
            report.UseGuiToDisplayMessagesToUser = false;
            report.GetCustomerExperienceTrackingData = () => new byte[30000];
            var notifier = new RecordingNotifier();
            Assert.True(new ReportSubmitter(notifier, "", false, report, SubmissionType.Report, false).SendViaWeb());
            var text = File.ReadAllText(folder.GetFiles().Single().FullName);
            Assert.DoesNotContain("CustomerExperienceTracking", text);
            Assert.Contains("Maximum request length exceeded", text);
            Assert.Empty(notifier.Calls);

            // 30000 extra characters keep the request oversized even without tracking data, so the
            // send fails and the internet-failure notice is given once.
            report.AddExtraDetails("Large", new string('x', 30000));
            Assert.False(new ReportSubmitter(notifier, "", false, report, SubmissionType.Report, false).SendViaWeb());
            Assert.Equal(new[] { "Submit Report: Your report could not be sent over the internet. Please send it via email or save it to a file instead." }, notifier.Calls);
        }

        [Fact]
        public void AServerThatDoesNotAnswerFailsTheSubmission()
        {
            // Nothing listens on a free port, so WebReachable is false, the send fails with the
            // notice, and the SOAP problem is kept in ResendNodes.
            Helpers.PointReportServiceAt(string.Format("http://127.0.0.1:{0}/Service.asmx", Helpers.FreePort()));
            var report = Helpers.SampleReport();
            var notifier = new RecordingNotifier();
            Assert.False(report.WebReachable);
            Assert.False(new ReportSubmitter(notifier, "", false, report, SubmissionType.Request, false).SendViaWeb());
            Assert.Equal(new[] { "Submit Request: Your request could not be sent over the internet. Please send it via email or save it to a file instead." }, notifier.Calls);
            Assert.Contains("<crs:Problem type=\"SOAP\">", report.ResendNodes);
        }

        [Fact]
        public void CheckedExceptionsReachTheServiceFactorysActionAsReports()
        {
            var reports = new List<Report>();
            var factory = new ServiceCrashReportDialogFactory(reports.Add);
            new UnhandledExceptionReporter("Crashing Service", factory).Start();
            var source = new Subject<int>();
            // SubscribeChecked routes the subscriber's exception to the started reporter. The
            // reporter builds a report naming the service and the exception type and message, and
            // hands it to the factory's action.
            source.SubscribeChecked(x => { throw new InvalidOperationException("subscriber failed"); });
            source.OnNext(1);

            var crash = reports.Single();
            Assert.Contains("name=\"Crashing Service\"", crash.Contact);
            Assert.Contains("type=\"System.InvalidOperationException\"", crash.Details);
            Assert.Contains("subscriber failed", crash.Details);

            var given = Helpers.SampleReport();
            // Both dialog kinds report success and pass the given report to the same action, so
            // the list ends crash, given, given.
            Assert.Equal(DialogResult.OK, factory.CreateWinFormsSubmitCrashReportDialog(given).ShowDialog());
            Assert.Equal(true, factory.CreateWpfSubmitCrashReportDialog(given).ShowDialog());
            Assert.Equal(new[] { crash, given, given }, reports);
        }
    }
}
