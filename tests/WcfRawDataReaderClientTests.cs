/*
 * Tests three areas: an import wizard driven by stub pages, an adapter that exposes a single-bin
 * scan reader through IGenericDataReader, and a WCF client talking to a service hosted in-process
 * over net.tcp. The wizard tests add recording Page stubs through ShowWizard, then find buttons
 * and labels by control name with Helpers. Each test checks titles, button states and the order of
 * Activate and Deactivate calls. The adapter test sets static reader state before opening
 * anything, the wire test closes its host in a finally block, and the last test expects a start
 * failure for a missing service executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using BrukerFolderReaderService;
using Example;
using WcfRawDataReaderClient;
using Xunit;

namespace Tests
{
    public class WcfRawDataReaderClientTests
    {
        /// <summary>
        /// Stub page whose LeaveWith delegate decides what Deactivate returns or throws. Calls logs
        /// activation and deactivation in order so tests can assert how the wizard moves between
        /// pages.
        /// </summary>
        private class Page : IWizardPage
        {
            /// <summary>
            /// Defaults make a page relevant, allowed to continue and willing to be left, so each
            /// test sets only the property it is checking.
            /// </summary>
            public Page(string title) { Title = title; IsRelevant = true; CanContinue = true; LeaveWith = () => true; }
            public UserControl PageControl { get; } = new UserControl();
            public string Title { get; private set; }
            public string Subtitle { get { return Title + " subtitle"; } }
            public bool CanContinue { get; set; }
            public event EventHandler ValuesChanged;
            public bool IsRelevant { get; set; }
            public Func<bool> LeaveWith { get; set; }
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// The call is logged before LeaveWith runs, so a refusing or throwing delegate still
            /// leaves "deactivate" in Calls.
            /// </summary>
            public bool Deactivate(WizardDirection direction) { Calls.Add("deactivate"); return LeaveWith(); }
            public void Activate(WizardDirection direction) { Calls.Add(direction == WizardDirection.Next ? "activate next" : "activate back"); }
            /// <summary>
            /// Invoked only after the page sits in a shown wizard; the tests then expect Next to
            /// follow the new CanContinue value.
            /// </summary>
            public void Change(bool canContinue) { CanContinue = canContinue; ValuesChanged(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Pages are added in argument order, which is the order Next walks. Show is needed because
        /// Button.PerformClick does nothing unless the button can be selected, which requires it to
        /// be visible and enabled.
        /// </summary>
        private static ImportWizard ShowWizard(params Page[] pages)
        {
            var wizard = new ImportWizard();
            foreach (var page in pages)
            {
                wizard.AddPage(page);
            }
            wizard.Show();
            return wizard;
        }

        [Fact]
        public void WizardMovesBetweenRelevantPagesAndImportCloses()
        {
            // First starts unable to continue, so Next is disabled; Skipped is irrelevant, so one
            // Next goes from First straight to Last.
            Page first = new Page("First") { CanContinue = false }, skipped = new Page("Skipped") { IsRelevant = false }, last = new Page("Last");
            var wizard = ShowWizard(first, skipped, last);
            var next = Helpers.Find<Button>(wizard, "nextButton");
            var back = Helpers.Find<Button>(wizard, "backButton");
            var title = Helpers.Find<Label>(wizard, "pageTitleLabel");
            Assert.False(next.Enabled);
            Assert.False(back.Enabled);
            Assert.Equal("&Next >", next.Text);
            Assert.NotNull(Helpers.Find<Panel>(wizard, "headerPanel").BackgroundImage);
            Assert.Equal(518, new ProgenesisWizardBranding().HeaderLogo.Width);
            first.Change(true);
            Assert.True(next.Enabled);

            next.PerformClick();
            Assert.Equal("Last", title.Text);
            Assert.Equal("Last subtitle", Helpers.Find<Label>(wizard, "pageSubtitleLabel").Text);
            // On the last relevant page the Next button is relabelled to Import.
            Assert.Equal("&Import", next.Text);
            Assert.True(last.PageControl.Visible);
            Assert.Empty(skipped.Calls);
            back.PerformClick();
            Assert.Equal("First", title.Text);
            // The expected logs show the first page gets no Activate when the wizard opens. Each
            // move deactivates the old page before activating the new one.
            Assert.Equal(new[] { "activate next", "deactivate" }, last.Calls);
            Assert.Equal(new[] { "deactivate", "activate back" }, first.Calls);

            // The first click moves First to Last; the second is Import on the last page, which
            // closes the wizard with OK.
            next.PerformClick();
            next.PerformClick();
            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            Assert.False(wizard.Visible);
        }

        [Fact]
        public void ImportExceptionsShowTheirMessageAndDisableNext()
        {
            // Each delegate makes Deactivate throw one import exception type; all three must
            // produce the same single dialog.
            var failures = new Func<bool>[]
            {
                () => { throw new MassLynxNotInstalledException(); },
                () => { throw new UnsupportedRawDataFormatException(); },
                () => { throw new PreviewFolderException("run.raw", null); }
            };
            foreach (var failure in failures)
            {
                var first = new Page("First") { LeaveWith = failure };
                var wizard = ShowWizard(first, new Page("Last"));
                var next = Helpers.Find<Button>(wizard, "nextButton");
                // CloseDialogsDuring dismisses and reports each dialog raised during the click;
                // exactly one, "Unable to import: OK", is expected.
                Assert.Equal(new[] { "Unable to import: OK" }, Helpers.CloseDialogsDuring(next.PerformClick));
                // After a failure the wizard stays on First with Next disabled until the page
                // signals a change.
                Assert.False(next.Enabled);
                Assert.Equal("First", Helpers.Find<Label>(wizard, "pageTitleLabel").Text);
                first.Change(true);
                Assert.True(next.Enabled);
                wizard.Close();
            }
        }

        [Fact]
        public void APageThatRefusesToDeactivateStays()
        {
            // Returning false from Deactivate must keep the wizard on First without ever
            // activating Last.
            var first = new Page("First") { LeaveWith = () => false };
            var last = new Page("Last");
            var wizard = ShowWizard(first, last);
            Helpers.Find<Button>(wizard, "nextButton").PerformClick();
            Assert.Equal("First", Helpers.Find<Label>(wizard, "pageTitleLabel").Text);
            Assert.Empty(last.Calls);
            wizard.Close();
        }

        [Fact]
        public void AdapterReadsThroughTheCallersSingleBinReader()
        {
            var scanFile = Helpers.RepositoryPath("examples/scans.txt");
            // Files is static state on the reader type, so it is set before the adapter opens
            // anything. OpenFiles(null) must then yield exactly this file, with its name and
            // extension split as asserted.
            TextScanFileReader.Files = new[] { scanFile };
            IGenericDataReader adapter = new SingleBinGenericDataReader<TextScanFileReader>();
            var file = adapter.OpenFiles(null).Single();
            Assert.Equal("scans", file["name"]);
            Assert.Equal(".txt", file["fileNameTag"]);

            using (var reader = adapter.CreateReader(scanFile, new byte[0]))
            {
                var scans = new List<IDictionary<string, object>>();
                IDictionary<string, object> scan;
                // ReadNextScan returns null at the end; the example file holds three scans.
                while ((scan = adapter.ReadNextScan(reader)) != null)
                {
                    scans.Add(scan);
                }
                Assert.Equal(new[] { 1, 2, 3 }, scans.Select(s => (int)s["scanNumber"]));
                // FromMinutes(1.02) is 61.2 seconds, the retention time of scan 2.
                Assert.Equal(TimeSpan.FromMinutes(1.02), scans[1]["retentionTime"]);
                Assert.Equal(445.12, (double)scans[1]["precursor"]);

                // MS post-processing returns float arrays and keeps the scan number of the input
                // scan.
                var processed = adapter.PostProcessMSMethods(reader, scans[0]);
                Assert.Equal(new[] { 301.1416f, 445.12f }, processed["masses"]);
                Assert.Equal(new[] { 1500f, 800f }, processed["intensities"]);
                Assert.Equal(1, processed["scanNumber"]);

                // This MS/MS scan is built by hand with double arrays; its masses must come back
                // unchanged.
                var msms = new Dictionary<string, object>
                {
                    { "masses", new[] { 120.08 } }, { "intensities", new[] { 60.0 } },
                    { "retentionTime", TimeSpan.FromMinutes(1.02) }, { "scanNumber", 2 }, { "precursor", 445.12 }
                };
                Assert.Equal(new[] { 120.08 }, adapter.PostProcessMsmsMethods(reader, msms)["masses"]);
                Assert.Equal("3 scans read from a text scan file", adapter.GetConversionDetails(reader).Element("Information").Value);
            }
            // The single stream must hold exactly the bytes of the scan file.
            using (var stream = adapter.Streams(scanFile, new byte[0]).Single())
            {
                Assert.Equal(File.ReadAllBytes(scanFile), new BinaryReader(stream).ReadBytes((int)stream.Length));
            }
        }

        [Fact]
        public void ClientAndServiceAgreeOnTheWire()
        {
            // FreePort supplies an unused port on the loopback address, so the host can bind
            // without clashing with other listeners.
            var address = new Uri(string.Format("net.tcp://127.0.0.1:{0}/wcfRawDataReaderService/test", Helpers.FreePort()));
            // Hosting an instance means this one service object serves the client's calls.
            var host = new ServiceHost(new FolderReaderService());
            // Client and host both use NetTcpBinding with SecurityMode.None, so their channels
            // match.
            host.AddServiceEndpoint(typeof(WcfRawDataReaderService.IRemoteSideReader), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            try
            {
                var client = new RemoteSideReaderClient(new NetTcpBinding(SecurityMode.None), new EndpointAddress(address));
                client.Open(BrukerFolderReaderTests.SampleFolder, BrukerFolderReaderTests.Parameters(true, true));
                Assert.False(client.get_RequiresBackgroundProcessing());
                var scans = new List<pritelio.wcfrawdatareaderservice.RemoteSideScanData>();
                // Scans are pulled one call at a time with MoveNext and Current. The expected
                // numbers skip 3, so four scans arrive from the sample folder with these
                // parameters.
                while (client.MoveNext())
                {
                    scans.Add(client.Current());
                }
                Assert.Equal(new[] { 1, 2, 4, 5 }, scans.Select(s => s.RemoteScanDescription.ScanNumber));
                Assert.Equal(Pritelio.RawDataReader.Interfaces.Polarity.Negative, scans[3].RemoteScanDescription.IonizationPolarity);
                Assert.Equal(TimeSpan.FromSeconds(61.5), scans[1].RemoteScanDescription.RetentionTime);
                // The tolerance of 0.0006 allows for precision lost in the mass values.
                Assert.Equal(322.0481, scans[0].Masses[0][4], 0.0006);
                Assert.Equal(scans[0].Masses[0].Length, scans[0].Intensities[0].Length);
                Assert.Contains("Compound 2", client.GetConversionDetails());

                // The null arguments must be accepted, and the saturation flags and retention time
                // must come back unchanged.
                var processed = client.PostProcessMS(new[] { 1f }, new[] { 2f }, new[] { true }, null, null, TimeSpan.FromMinutes(3));
                Assert.Equal(new[] { true }, processed.Saturated);
                Assert.Equal(TimeSpan.FromMinutes(3), processed.RetentionTime);
                Assert.Equal(7, client.PostProcessMsms(new[] { 1.0 }, new[] { 2.0 }, TimeSpan.Zero, 7, 300.1).ScanNumber);
                client.Close();
            }
            finally
            {
                // Closing in finally releases the port even when an assertion above fails.
                host.Close();
            }
        }

        [Fact]
        public void AServiceThatDoesNotStartThrows()
        {
            // The service executable path does not exist, so the reader constructor must throw
            // rather than wait for a server.
            Assert.Throws<RemoteServerFaileToStartException>(() =>
                new ApplicationSideDictionaryScanReader("run.d", new byte[46], new FileInfo(Path.Combine(Path.GetTempPath(), "no-such-service.exe"))));
        }
    }
}
