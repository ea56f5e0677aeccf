using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Pritelio.CustomerService.Reporting;

namespace Tests
{
    internal static class Helpers
    {
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static DirectoryInfo TempFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// Starts the report service stand-in on a free port, points the ReportServiceUrl setting
        /// at it and gives the folder it stores reports in.
        /// </summary>
        public static DirectoryInfo StartReportService(long maximumRequestBytes = long.MaxValue)
        {
            var port = FreePort();
            var folder = TempFolder();
            new Thread(() => ReportService.Program.Main(new[] { port.ToString(), folder.FullName, maximumRequestBytes.ToString() })) { IsBackground = true }.Start();
            PointReportServiceAt(string.Format("http://127.0.0.1:{0}/Service.asmx", port));
            for (var i = 0; i < 50; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) { break; }
                }
                catch (SocketException) { Thread.Sleep(100); }
            }
            return folder;
        }

        /// <summary>
        /// Runs the reporting settings' one-time upgrade first, as the submit dialog does, so that
        /// its reload does not drop the address set here.
        /// </summary>
        public static void PointReportServiceAt(string url)
        {
            SettingsAccess.Upgrade();
            ReportingSettings()["ReportServiceUrl"] = url;
        }

        public static ApplicationSettingsBase ReportingSettings()
        {
            return (ApplicationSettingsBase)typeof(Report).Assembly
                .GetType("Pritelio.CustomerService.Reporting.Properties.Settings")
                .GetProperty("Default").GetValue(null);
        }

        /// <summary>
        /// Runs the action while closing every form that opens meanwhile, such as a message box,
        /// and gives the captions and control texts those forms showed.
        /// </summary>
        public static List<string> CloseDialogsDuring(Action action, Action<Form> beforeClosing = null)
        {
            var keepOpen = Application.OpenForms.Cast<Form>().ToList();
            var texts = new List<string>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !keepOpen.Contains(f)).ToList())
                    {
                        texts.Add(form.Text + ": " + string.Join(" | ", AllControls(form).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))));
                        beforeClosing?.Invoke(form);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (var child in AllControls(control))
                {
                    yield return child;
                }
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// A path in the repository, found from the test assembly's folder.
        /// </summary>
        public static string RepositoryPath(string relative)
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
            {
                folder = folder.Parent;
            }
            return Path.Combine(folder.FullName, relative);
        }

        public static Report SampleReport()
        {
            return new Report
            {
                Contact = Report.CreateContactNode("Tests", "42").OuterXml,
                Details = "<SampleDetails>sample</SampleDetails>"
            };
        }
    }
}
