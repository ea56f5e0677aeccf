/*
 * Builds a customer report as one XML document from several parts: caller-supplied contact and
 * details fragments, optional named extra items, machine and process environment data, tracking
 * bytes, feedback and a log of delivery methods that failed. It then encrypts the report and
 * delivers it through a web service, as a mailto link with a temporary file attached, or by saving
 * it to a file the user picks. Every delivery path goes through WriteReportToStream, which renders
 * ReportText again on each call, so the report shows the state at the moment of sending. Each
 * failed attempt is recorded in unusableMethods and comes back as a Resend entry in every later
 * report. A web reply is decrypted into Response and checked for a popup message, and Response is
 * cleared once that message has been shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml;
using Pritelio.CustomerService.Reporting.Properties;
using Pritelio.CustomerService.Reporting.Mojo;

namespace Pritelio.CustomerService.Reporting {
    /// <summary>
    /// Disposing releases only the Response stream, and the finalizer path releases nothing.
    /// </summary>
    public class Report : IDisposable {
        /// <summary>
        /// Decides whether EnvironmentDetails gathers OS, hardware, screen and process data; the
        /// constructor sets it to true.
        /// </summary>
        private bool includeMachineSpecification;
        /// <summary>
        /// Decrypted reply to the last web submission. It is reset to null when Details or Contact
        /// change, at the start of each ReportViaWeb, on Restart and after a popup from the reply
        /// has been shown.
        /// </summary>
        private MemoryStream response;
        /// <summary>
        /// Details and contact are spliced into ReportText verbatim, so their text becomes report
        /// markup without any escaping.
        /// </summary>
        private string details;
        private string contact;
		/// <summary>
		/// Set only through SetEmailAddress; while null, FeedbackDetails writes an empty Feedback
		/// element.
		/// </summary>
		private string emailAddress;
        /// <summary>
        /// One failed delivery attempt. Method is the channel label ("SOAP" or "Disk") and Reason
        /// is the exception message or "Canceled". ResendNodes turns each one into a Resend
        /// element.
        /// </summary>
        internal struct UnusableMethod {
            public string Method;
            public string Reason;

            public UnusableMethod(string method, string reason) {
                Method = method;
                Reason = reason;
            }
        }

        /// <summary>
        /// WriteAsBase64 makes ExtraDetails write the UTF-8 bytes of Text as base64 instead of as
        /// escaped text.
        /// </summary>
        private struct ExtraDetailsItem {
            public string Text;
            public bool WriteAsBase64;
        }

        /// <summary>
        /// Keyed by element name, so each name appears at most once in ExtraDetails.
        /// </summary>
        private readonly Dictionary<string, ExtraDetailsItem> extraDetailsItems = new Dictionary<string, ExtraDetailsItem>();
        private readonly List<string> sendFailures = new List<string>();
        /// <summary>
        /// Accumulates across calls and is never cleared here, so every later report repeats all
        /// earlier failures.
        /// </summary>
        private readonly List<UnusableMethod> unusableMethods = new List<UnusableMethod>();
        /// <summary>
        /// Version string of the executing assembly, written as the version attribute of the Report
        /// root.
        /// </summary>
        private readonly string version;
        /// <summary>
        /// Shared by all instances. The crp prefix serves the XPath queries in CreateContactNode,
        /// and LookupNamespace("crs") supplies the namespace for generated report elements.
        /// </summary>
        private static readonly XmlNamespaceManager namespaceManager = CreateNamespaceManager();
        /// <summary>
        /// The default value Unknown means reachability has not been probed yet.
        /// </summary>
        private LazyBool webReachable;

        /// <summary>
        /// Receives the action that shows a popup. The default runs it at once on the calling
        /// thread; a host can supply its own wrapper to decide where or whether the action runs.
        /// </summary>
        public Action<Action> ShowMessageToUser { get; set; }
        public bool IncludeMachineSpecification {
            get { return includeMachineSpecification; }
            set { includeMachineSpecification = value; }
        }
        /// <summary>
        /// When false, a popup in a reply is still detected and Response is still cleared, but
        /// nothing is shown.
        /// </summary>
        public bool UseGuiToDisplayMessagesToUser { get; set; }
        private IWin32Window parentWindow;

        /// <summary>
        /// Defaults: collect machine data, show popups through the GUI, and run popup actions
        /// immediately.
        /// </summary>
        public Report() {
            includeMachineSpecification = true;
            UseGuiToDisplayMessagesToUser = true;
            ShowMessageToUser = x => x.Invoke();
            version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Passes false, so only the finalizer-safe path runs, and that path does nothing here.
        /// </summary>
        ~Report() {
            Dispose(false);
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// With disposing true the response stream is disposed; an override should call this base
        /// version.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if(disposing) {
                if(response != null)
                    response.Dispose();
            }
        }
        private static XmlNamespaceManager CreateNamespaceManager() {
            var nameTable = new NameTable();
	        XmlNamespaceManager manager = new XmlNamespaceManager(nameTable);
            // The crs URI must match the xmlns:crs literal in ReportText, because ResendNodes
            // writes the crs prefix as raw text.
            manager.AddNamespace("crp", "urn://crs.pritelio.com/codebase/crashreport/1.0"); 
            manager.AddNamespace("crs", "urn://crs.pritelio.com/codebase/customerreport/1.0"); 
            return manager;
        }

        /// <summary>
        /// Null is rejected with ArgumentNullException, and ReportViaWeb refuses to run until this
        /// has been set.
        /// </summary>
        public string Details {
            get { return details; }
            set {
                if(value == null)
                    throw new ArgumentNullException("value");
                else {
                    // Drops any earlier reply so it cannot be mistaken for the reply to the new
                    // content.
                    response = null;
                    details = value;
                }
            }
        }

        public static bool EmailAvailable {
            // Always true; nothing here checks for a mail client.
            get { return true; }
        }

        /// <summary>
        /// Probes only once by calling Ack, then caches the result for the life of the object. A
        /// failed probe also adds a SOAP entry to unusableMethods.
        /// </summary>
        public bool WebReachable {
            get {
                if (webReachable == LazyBool.Unknown)
                    webReachable = IsWebReachable() ? LazyBool.True : LazyBool.False;

                return webReachable == LazyBool.True;
            }
        }

        private bool IsWebReachable() {
            return MakeExceptionCatchingCall(service => service.Ack());
        }

        /// <summary>
        /// Returns true only when the submission completed without a caught exception, and false
        /// means a SOAP failure was recorded. The null-Details check runs outside the catching
        /// wrapper, so its exception reaches the caller, and so does
        /// MaximumLengthExceededException.
        /// </summary>
        public bool ReportViaWeb() {
            response = null;
            if(details == null)
                throw new InvalidOperationException("Cannot Report unless the Details have been supplied");

            return MakeExceptionCatchingCall(ReportViaWebWithoutCatchingExceptions);
        }

        private void ReportViaWebWithoutCatchingExceptions(Service service)
        {
            using (var stream = new MemoryStream())
            {
                WriteReportToStream(stream);
                // GetBuffer returns the whole internal buffer, which can be longer than Length.
                // For example, a 1000-byte report held in a 1024-byte buffer is copied as exactly
                // 1000 bytes.
                var reportBytes = new byte[stream.Length];
                Array.Copy(stream.GetBuffer(), reportBytes, reportBytes.Length);

                var result = service.SubmitReport(reportBytes);

                // Response is created before the null check, so a null reply still leaves Response
                // non-null and empty.
                response = new MemoryStream();

                if (result == null)
                    return;

                // The reply uses the same marker-plus-XOR format as outgoing reports.
                ReportEncryption.DecryptToStream(result, response);

                // Rewound so XmlDocument.Load reads the reply from its start.
                response.Position = 0;
                // A shown popup consumes the reply; otherwise the stream is rewound so a caller
                // reading Response starts at the beginning.
                if (DisplayMessageToUser(response))
                    response = null;
                else
                    response.Position = 0;
            }
        }

        /// <summary>
        /// Runs one service call and records any of the four caught exception types as a SOAP
        /// failure. Other exception types propagate to the caller untouched.
        /// </summary>
        private bool MakeExceptionCatchingCall(Action<Service> action) {
            try {
                var service = WebConnection.EstablishService();
                action(service);
                return true;
            } catch (SoapException ex) {
                unusableMethods.Add(new UnusableMethod("SOAP", ex.Message));

                //Check if the request is too long
                if (ex.Message.Contains("Maximum request length exceeded"))
                {
                    // Reaches the caller after the failure has been recorded; matching on the
                    // message text is the only test for this case.
                    throw new MaximumLengthExceededException();
                }
            } catch (WebException ex) {
                unusableMethods.Add(new UnusableMethod("SOAP", ex.Message));
            } catch (InvalidOperationException ex) {
                unusableMethods.Add(new UnusableMethod("SOAP", ex.Message));
            } catch (IOException ex) {
                unusableMethods.Add(new UnusableMethod("SOAP", ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Returns true whenever the reply has a popupMessage node, even if GUI display is turned
        /// off. It returns false when there is no such node, the XML cannot be parsed, or an
        /// ArgumentException is raised.
        /// </summary>
        private bool DisplayMessageToUser(Stream message) {
            try {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(message);
                var popupMessage = xmlDocument.SelectSingleNode("//res:popupMessage", XmlNamespaces.Manager);
                if(popupMessage != null) {
                    if(UseGuiToDisplayMessagesToUser) {

                        ShowMessageToUser(() => {
                                              // The icon attribute must name a MessageBoxIcon
                                              // member such as "Warning". With the default
                                              // delegate, which runs the action at once, an
                                              // unknown name raises an ArgumentException that the
                                              // catch below turns into false.
                                              var icon = (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), popupMessage.Attributes["icon"].InnerText);
                                              HyperlinkMessageBox.Show(parentWindow, popupMessage.InnerText, Resources.ResponseTitle, icon);
                                          });
                    }
                    return true;
                }
            } catch (XmlException) {
            } catch (ArgumentException) {
            }
            return false;
        }

        /// <summary>
        /// The encrypted file is written first, so it stays in the temp folder even if launching
        /// fails. True means only that the URI was handed to the shell, not that any mail was sent.
        /// </summary>
        public bool ReportViaMailto(string address, string subject, string note, string defaultFileName) {
            var reportTempLocation = WriteReportToTemporaryFile(defaultFileName);

            var fileForMailto = @"""""" + reportTempLocation.Replace("\\", "\\\\") + @""""""; // will escape back-slashes in the middle of a uri ('%5C%5C')
            // MailNote receives the file name, the full path and the escaped note as its arguments
            // 0, 1 and 2.
            var bodyForMailto = string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.MailNote, Path.GetFileName(reportTempLocation), reportTempLocation, Uri.EscapeDataString(note));
            // CR and LF are turned into %0D and %0A so that line breaks coming from MailNote
            // survive inside the URI.
            bodyForMailto = bodyForMailto.Replace("\r", Uri.HexEscape('\r'));
            bodyForMailto = bodyForMailto.Replace("\n", Uri.HexEscape('\n'));
            // The subject is escaped, but the address is inserted exactly as passed.
            var messageUri = string.Format(System.Globalization.CultureInfo.InvariantCulture, @"mailto:{0}?Subject={1}&Body={3}&Attachment={2}", address, Uri.EscapeDataString(subject), fileForMailto, bodyForMailto);
            try {
                System.Diagnostics.Process.Start(messageUri);
            } catch (System.ComponentModel.Win32Exception) {
                // Process.Start throws Win32Exception when the shell cannot start the URI; that
                // case is reported as false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Picks a file name in the temp folder that is not yet taken. If "report.enc" exists, it
        /// tries "report1.enc", then "report2.enc", and so on, appending the counter before the
        /// extension.
        /// </summary>
        private string WriteReportToTemporaryFile(string defaultFileName)
        {
            var tempPath = Path.GetTempPath();
            string reportTempLocation = Path.Combine(tempPath, defaultFileName);
            int counter = 1;
            while (File.Exists(reportTempLocation))
            {
                var template = Path.GetFileNameWithoutExtension(defaultFileName);
                var extension = Path.GetExtension(defaultFileName);
                reportTempLocation = Path.Combine(tempPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}{1}{2}", template, counter, extension));
                ++counter;
            }

            // FileMode.Create allows an existing file, and FileShare.Read lets other processes
            // read the file while it is being written.
            using (Stream encryptedFile = new FileStream(reportTempLocation, FileMode.Create, FileAccess.Write, FileShare.Read))
                WriteReportToStream(encryptedFile);
            return reportTempLocation;
        }

        /// <summary>
        /// The dialog is shown modal to ParentWindow. A cancel is recorded as a Disk failure and
        /// yields null; on OK the opened stream belongs to the caller.
        /// </summary>
        private Stream AskUserToBrowseForFile(string fileName)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog {
                FileName = fileName,
                Filter = "Customer Report files (*.enc)|*.enc"
            };
            if (saveFileDialog.ShowDialog(ParentWindow) != System.Windows.Forms.DialogResult.OK) {
                unusableMethods.Add(new UnusableMethod("Disk", "Canceled"));
                return null;
            }
            return saveFileDialog.OpenFile();
        }

        public bool ReportToFile(string filename) {
            // The filename is only the dialog's suggested name.
            return ReportToFile(() => AskUserToBrowseForFile(filename));
        }

        [JetBrains.Annotations.UsedImplicitly]
        public bool ReportToFile(Func<Stream> askUserForSaveLocation) {
            try {
                var stream = askUserForSaveLocation();
                if (stream == null)
                    return false;
                using(stream) {
                    WriteReportToStream(stream);
                    return true;
                }
            } catch (ArgumentException ex) {
                unusableMethods.Add(new UnusableMethod("Disk", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Renders ReportText as UTF-16 into memory and then encrypts it into the target stream.
        /// The writer buffers its output, so Flush must come before encryption or memoryStream
        /// would be short; the encoding's byte order mark comes before the text.
        /// </summary>
        private void WriteReportToStream(Stream stream) {
            using (var memoryStream = new MemoryStream())
            using(var writer = new StreamWriter(memoryStream, System.Text.Encoding.Unicode)) {
                writer.Write(ReportText);
                writer.Flush();
                ReportEncryption.EncryptToStream(memoryStream, stream);
            }
        }

        /// <summary>
        /// Null when no web reply has arrived or after a popup was shown; the stream is disposed by
        /// Dispose.
        /// </summary>
        public Stream Response
        {
            get { return response; }
        }

        /// <summary>
        /// Same rules as Details: null is rejected and any stored reply is dropped.
        /// </summary>
        public string Contact {
            get { return contact; }
            set {
                if(value == null)
                    throw new ArgumentNullException("value");
                else {
                    response = null;
                    contact = value;
                }
            }
        }

        /// <summary>
        /// Always emits a Feedback element in the crs namespace, even with no address.
        /// </summary>
        public string FeedbackDetails {
            get {
                var feedback = namespaceManager.LookupNamespace("crs");
                var stringWriter = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
                XmlTextWriter writer = new XmlTextWriter(stringWriter) { Formatting = Formatting.Indented };
                writer.WriteStartElement("Feedback", feedback);
                if (emailAddress != null)
                    writer.WriteElementString("EmailAddress", emailAddress);
                writer.WriteEndElement();

                writer.Flush();
                return stringWriter.ToString();
            }
        }

        public string ExtraDetails {
            get {
                // Without items, nothing is written, so the report has no ExtraDetails element at
                // all.
                if(extraDetailsItems.Count == 0)
                    return string.Empty;

                var xmlNameSpace = namespaceManager.LookupNamespace("crs");
                var stringWriter = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
                XmlTextWriter writer = new XmlTextWriter(stringWriter) { Formatting = Formatting.Indented };
                writer.WriteStartElement("ExtraDetails", xmlNameSpace);
                foreach (var item in extraDetailsItems) {
                    if (item.Value.WriteAsBase64) {
                        // Each dictionary key becomes an element name as given.
                        writer.WriteStartElement(item.Key);
                        // For example, "Hi" encodes to the UTF-8 bytes 0x48 0x69 and is written as
                        // "SGk=".
                        var textBytes = System.Text.Encoding.UTF8.GetBytes(item.Value.Text);
                        writer.WriteBase64(textBytes, 0, textBytes.Length);
                        writer.WriteEndElement();
                    } else {
                        writer.WriteElementString(item.Key, item.Value.Text);
                    }
                }
                writer.WriteEndElement();

                writer.Flush();
                return stringWriter.ToString();
            }
        }

        public void AddExtraDetails(string name, string value) {
            AddOrReplaceExtraDetails(name, new ExtraDetailsItem { Text = value, WriteAsBase64 = false });
        }

        public void AddExtraDetailsToWriteAsBase64(string name, string value) {
            AddOrReplaceExtraDetails(name, new ExtraDetailsItem { Text = value, WriteAsBase64 = true });
        }

        /// <summary>
        /// A second call with the same name replaces both the text and the base64 flag, so the last
        /// call wins.
        /// </summary>
        private void AddOrReplaceExtraDetails(string name, ExtraDetailsItem detailsItem) {
            if (extraDetailsItems.ContainsKey(name))
                extraDetailsItems[name] = detailsItem;
            else
                extraDetailsItems.Add(name, detailsItem);
        }

        /// <summary>
        /// Always emits an Environment element; its include attribute says whether the machine data
        /// below was collected.
        /// </summary>
        public string EnvironmentDetails {
            get {
                var xmlNameSpace = namespaceManager.LookupNamespace("crs");
                var stringWriter = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
                XmlTextWriter writer = new XmlTextWriter(stringWriter) { Formatting = Formatting.Indented };
                writer.WriteStartElement("Environment", xmlNameSpace);
                // bool.ToString yields "True" or "False".
                writer.WriteAttributeString("include", includeMachineSpecification.ToString());
                if(includeMachineSpecification) {
                    writer.WriteElementString("OS", Environment.OSVersion.VersionString);
                    // Both lookups can throw, so they are wrapped and a failure gives fixed text
                    // instead of stopping the report.
                    writer.WriteElementString("WindowsIdentityToken", TryToGetStringValue(() => System.Security.Principal.WindowsIdentity.GetCurrent().User.ToString()));
                    writer.WriteElementString("DomainName", TryToGetStringValue(() => Environment.UserDomainName));
                    writer.WriteElementString("ProcessorCount", Environment.ProcessorCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("IntPtrSize", IntPtr.Size.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteElementString("ClrVersion", Environment.Version.ToString());
                    writer.WriteElementString("CurrentCulture", System.Globalization.CultureInfo.CurrentCulture.ToString());
                    writer.WriteElementString("CurrentUICulture", System.Globalization.CultureInfo.CurrentUICulture.ToString());
                    // Each of these sections handles its own failures, so one failed query does
                    // not stop the ones after it.
                    WriteOperatingSystemDetails(writer);
                    WriteScreenDetails(writer);
                    WriteCpuDetails(writer);
                    WriteMemoryDetails(writer);
                    WriteProcessEnvironment(writer);
                    WriteGraphicsDetails(writer);
                }
                writer.WriteEndElement();

                writer.Flush();
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Any exception gives the fixed text "Error retrieving value".
        /// </summary>
        private string TryToGetStringValue(Func<string> stringValueGetter) {
            try {
                return stringValueGetter();
            } catch (Exception) {
                return "Error retrieving value";
            }
        }
        /// <summary>
        /// Each Win32_OperatingSystem instance becomes one OS element, with the chosen properties
        /// as attributes.
        /// </summary>
        private static void WriteOperatingSystemDetails(XmlWriter xmlWriter) {
            WriteManagementValues(xmlWriter, "OperatingSystem", "OS", "Win32_OperatingSystem", (writer, os) => {
                                                                                                   WriteManagementValue(writer, "Caption", os, "Caption");
                                                                                                   WriteManagementValue(writer, "Version", os, "Version");
                                                                                                   WriteManagementValue(writer, "Architecture", os, "OSArchitecture");
                                                                                                   WriteManagementValue(writer, "ServicePack", os, "ServicePackMajorVersion");
                                                                                                   WriteManagementValue(writer, "Locale", os, "Locale");
                                                                                               });
        }
        private static void WriteMemoryDetails(XmlWriter xmlWriter) {
            // One Memory element per Win32_PhysicalMemory instance, each carrying its Capacity.
            WriteManagementValues(xmlWriter, "PhysicalMemory", "Memory", "Win32_PhysicalMemory", (writer, ram) => {
                                                                                                     WriteManagementValue(writer, "Capacity", ram, "Capacity");
                                                                                                 });
        }

        private static void WriteGraphicsDetails(XmlWriter xmlWriter) {
            // One VideoController element per adapter, with description and driver data.
            WriteManagementValues(xmlWriter, "Graphics", "VideoController", "Win32_VideoController", (writer, videoController) => {
                                                                                                         WriteManagementValue(writer, "Description", videoController, "Description");
                                                                                                         WriteManagementValue(writer, "DriverDate", videoController, "DriverDate");
                                                                                                         WriteManagementValue(writer, "DriverVersion", videoController, "DriverVersion");
                                                                                                 });
        }

        private static void WriteCpuDetails(XmlWriter xmlWriter) {
            // One CPU element per Win32_Processor instance.
            WriteManagementValues(xmlWriter, "CPUs", "CPU", "Win32_Processor", (writer, cpu) => {
                                                                                   WriteManagementValue(writer, "Name", cpu, "Name");
                                                                                   WriteManagementValue(writer, "MaxClockSpeed", cpu, "MaxClockSpeed");
                                                                                   WriteManagementValue(writer, "Description", cpu, "Description");
                                                                               });
        }

        /// <summary>
        /// Writes the value as an attribute on the element that is open, and skips it when the
        /// property is null. If the lookup throws, the catch in WriteManagementValues handles it.
        /// </summary>
        private static void WriteManagementValue(System.Xml.XmlWriter xmlWriter, string nodeName, System.Management.ManagementBaseObject management, string propertyName) {
            var value = management[propertyName];
            if (value != null)
                xmlWriter.WriteAttributeString(nodeName, value.ToString());
        }

        /// <summary>Gets the DPI value for the system. Depends on whether it is in DPI aware mode.</summary>
        /// <returns>The DPI can either be normal (default applications) or custom (DPI aware applications)</returns>
        private static int? GetSystemWideDpi() {
            IntPtr deviceContext = IntPtr.Zero;
            try {
                // Opens a device context for the primary screen, which is released again in the
                // finally block.
                deviceContext = NativeMethods.CreateDC("DISPLAY", System.Windows.Forms.Screen.PrimaryScreen.DeviceName, null, IntPtr.Zero);
                if (deviceContext != IntPtr.Zero) {
                    return NativeMethods.GetDeviceCaps(deviceContext, 88 /* LOGPIXELSX */);
                }
                // Null when no device context could be created; WriteScreenDetails then writes no
                // EffectiveDPI.
                return null;
            } finally {
                if (deviceContext != IntPtr.Zero) {
                    NativeMethods.DeleteDC(deviceContext);
                }
            }
        }

        /// <summary>Gets the effective per-monitor DPI. Meaning that the actual resolution of the monitor is retrieved.</summary>
        private static void GetPerMonitorMetrics(string deviceName, int? systemWideDpi, out int? widthInPhysicalPixels, out int? heightInPhysicalPixels, out int? perMonitorEffectiveDpi) {
            // All outputs start as null, so a failed device context leaves every one of them
            // empty.
            perMonitorEffectiveDpi = null;
            widthInPhysicalPixels = null;
            heightInPhysicalPixels = null;
            IntPtr deviceContext = IntPtr.Zero;
            try {
                deviceContext = NativeMethods.CreateDC("DISPLAY", deviceName, null, IntPtr.Zero);
                if (deviceContext != IntPtr.Zero) {
                    // The physical desktop size of this monitor, as opposed to the size Windows
                    // reports to the process.
                    widthInPhysicalPixels = NativeMethods.GetDeviceCaps(deviceContext, 118 /* DESKTOPHORZRES */);
                    heightInPhysicalPixels = NativeMethods.GetDeviceCaps(deviceContext, 117 /* DESKTOPVERTRES */);
                    if (systemWideDpi.HasValue) {
                        // GetDpiForMonitor is RTM in Win8.1 (only) so we use an algorithm that works for Win7 and Win8 as well.                                                                
                        // Get the ratio between the native width of the monitor and Windows virtualized width.
                        const int HORZRES = 8; /* Width, in pixels, of the screen. */
                        int devCaps = NativeMethods.GetDeviceCaps(deviceContext, HORZRES);
                        // Example: 3840 physical pixels against a reported width of 1920 gives a
                        // ratio of 2.0, and with a system DPI of 96 the effective DPI is 192.
                        double ratio = widthInPhysicalPixels.Value / (double)devCaps;

                        // ratio is what we're looking for; but multiply by master DPI to give people something that
                        // looks like a familiar DPI value
                        // "effective DPI" is loosely defined in MSDN and explanation here is probably not worth the pixels. 
                        // Just know there is such a concept, and in this application the effective DPI is the native per monitor DPI value.                  
                        double? dpi = systemWideDpi * ratio;
                        // The cast truncates, so 96 × 1.3333 ≈ 127.99 is written as 127.
                        perMonitorEffectiveDpi = (int?)dpi;
                    }
                }
            } finally {
                if (deviceContext != IntPtr.Zero) {
                    NativeMethods.DeleteDC(deviceContext);
                }
            }
        }

        /// <summary>
        /// Writes one Screen element per screen, with its bounds, its physical size and, where
        /// known, its effective DPI.
        /// </summary>
        private static void WriteScreenDetails(XmlWriter xmlWriter) {
            xmlWriter.WriteStartElement("Screens");
            // Queried once and reused for every screen.
            var systemWideDpi = GetSystemWideDpi();
            foreach (var screen in System.Windows.Forms.Screen.AllScreens) {
                xmlWriter.WriteStartElement("Screen");
                xmlWriter.WriteAttributeString("Primary", screen.Primary.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("Bbp", screen.BitsPerPixel.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("Bounds", screen.Bounds.ToString());
                xmlWriter.WriteAttributeString("WorkingArea", screen.WorkingArea.ToString());

                int? widthInPhysicalPixels;
                int? heightInPhysicalPixels;
                int? perMonitorEffectiveDpi;

                GetPerMonitorMetrics(screen.DeviceName, systemWideDpi, out widthInPhysicalPixels, out heightInPhysicalPixels, out perMonitorEffectiveDpi);
                // Written only as a pair, so a reader sees both dimensions or neither.
                if (widthInPhysicalPixels.HasValue && heightInPhysicalPixels.HasValue) {
                    xmlWriter.WriteStartAttribute("WidthInPhysicalPixels");
                    xmlWriter.WriteValue(widthInPhysicalPixels.Value);
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteStartAttribute("HeightInPhysicalPixels");
                    xmlWriter.WriteValue(heightInPhysicalPixels.Value);
                    xmlWriter.WriteEndAttribute();
                }

                if (perMonitorEffectiveDpi.HasValue) {
                    xmlWriter.WriteStartAttribute("EffectiveDPI");
                    xmlWriter.WriteValue(perMonitorEffectiveDpi.Value);
                    xmlWriter.WriteEndAttribute();                                    
                }

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes memory, thread and timing figures for the running process.
        /// </summary>
        private static void WriteProcessEnvironment(XmlWriter xmlWriter) {
            xmlWriter.WriteStartElement("Process");
            using (var process = System.Diagnostics.Process.GetCurrentProcess()) {
                xmlWriter.WriteElementString("PrivateMemorySize", process.PrivateMemorySize64.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("WorkingSet", process.WorkingSet64.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("PeakWorkingSet", process.PeakWorkingSet64.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString("MinWorkingSet", process.MinWorkingSet.ToString());
                xmlWriter.WriteElementString("MaxWorkingSet", process.MaxWorkingSet.ToString());
                xmlWriter.WriteElementString("NumberOfThreads", process.Threads.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The "o" format gives a round-trip ISO 8601 timestamp that includes the local
                // offset.
                xmlWriter.WriteElementString("StartTime", process.StartTime.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            }
            // Placed next to StartTime in the same format.
            xmlWriter.WriteElementString("CurrentTime", DateTime.Now.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Fills an embedded XML template with program name, command line, product and version. The
        /// template must contain every queried node, or assigning InnerText on a null node throws.
        /// The returned element belongs to a new XmlDocument.
        /// </summary>
        public static XmlNode CreateContactNode(string programName, string securityId) {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Pritelio.CustomerService.Reporting.ContactNode.xml"));
            var nameNode = xmlDocument.SelectSingleNode(@"/crp:contact/crp:program/@name", namespaceManager);
            nameNode.InnerText = programName;
            var commandLineNode = xmlDocument.SelectSingleNode(@"/crp:contact/crp:program/crp:command_line", namespaceManager);
            commandLineNode.InnerText = Environment.CommandLine;
            var productNode = xmlDocument.SelectSingleNode(@"/crp:contact/crp:program/crp:product", namespaceManager);
            // An empty product string is written as "unknown".
            productNode.InnerText = Pritelio.Atlanta.Program.ProgramVersionInfo.Product != string.Empty ? Pritelio.Atlanta.Program.ProgramVersionInfo.Product : "unknown";
            var versionNode = xmlDocument.SelectSingleNode(@"/crp:contact/crp:program/crp:version", namespaceManager);
            // A null version is written as "unknown".
            versionNode.InnerText = Pritelio.Atlanta.Program.ProgramVersionInfo.Version != null ? Pritelio.Atlanta.Program.ProgramVersionInfo.Version.ToString() : "unknown";
            // A null securityId keeps whatever the template holds in that node.
            if (securityId != null) { //if is not a generic report, also fill the dongle number
                var securityIdNode = xmlDocument.SelectSingleNode(@"/crp:contact/crp:program/crp:dongle", namespaceManager);
                securityIdNode.InnerText = securityId;
            }
            return xmlDocument.DocumentElement;
        }

        /// <summary>
        /// Wraps every WMI instance of queryObject in an elementName element inside
        /// rootElementName. Any failure becomes an Exception element, and the root is still closed.
        /// </summary>
        private static void WriteManagementValues(System.Xml.XmlWriter xmlWriter, string rootElementName, string elementName, string queryObject, Action<System.Xml.XmlWriter, System.Management.ManagementObject> action) {
            xmlWriter.WriteStartElement(rootElementName);
            try {
                using (var searcher = new System.Management.ManagementObjectSearcher(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Select * from {0}", queryObject)))
                using (var managementObjects = searcher.Get()) {
                    foreach (System.Management.ManagementObject management in managementObjects) {
                        xmlWriter.WriteStartElement(elementName);
                        try {
                            // The finally block closes the element and disposes the object even if
                            // the action throws, which keeps the XML balanced.
                            action(xmlWriter, management);
                        } finally {
                            xmlWriter.WriteEndElement();
                            management.Dispose();
                        }
                    }
                }
            } catch(Exception ex) {
                // Entries already written stay, and the exception text follows them inside the
                // root.
                xmlWriter.WriteElementString("Exception", ex.ToString());
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one Resend line per recorded failure, with the reason inside CDATA. It relies on
        /// the crs prefix being declared on the Report root in ReportText.
        /// </summary>
        public string ResendNodes {
            get {
                var stringBuilder = new System.Text.StringBuilder();
                foreach (var unusableMethod in unusableMethods)
                    stringBuilder.AppendFormat("<crs:Resend><crs:Problem type=\"{0}\"><![CDATA[{1}]]></crs:Problem></crs:Resend>\n", unusableMethod.Method, unusableMethod.Reason);
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Order inside the root: Resend entries, contact, details, extra details, environment,
        /// tracking, feedback. For example, with no failures, extras or tracking data, only
        /// contact, details, environment and feedback remain.
        /// </summary>
        public string ReportText {
            get {
                var stringBuilder = new System.Text.StringBuilder();
                // A null Contact or Details is formatted as empty text.
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, @"<crs:Report version=""{0}"" machine=""{1}"" xmlns:crs=""urn://crs.pritelio.com/codebase/customerreport/1.0"">{2}{3}{4}{5}{6}{7}{8}</crs:Report>",
                    version, Environment.MachineName, ResendNodes, Contact, Details, ExtraDetails, EnvironmentDetails, CustomerExperienceTracking, FeedbackDetails);
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Called every time ReportText is built, so the data is fetched again for each delivery.
        /// </summary>
        public Func<byte[]> GetCustomerExperienceTrackingData { get; set; } 

        private string CustomerExperienceTracking {
            get {
                // An unset delegate or an empty byte array leaves the report without a
                // CustomerExperienceTracking element.
                if (GetCustomerExperienceTrackingData == null)
                    return string.Empty;
                var data = GetCustomerExperienceTrackingData();
                if (data.Length == 0)
                    return string.Empty;
                var customerReportNameSpace = namespaceManager.LookupNamespace("crs");
                var stringWriter = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
                var writer = new XmlTextWriter(stringWriter) { Formatting = Formatting.Indented };
                writer.WriteStartElement("CustomerExperienceTracking", customerReportNameSpace);
                writer.WriteBase64(data, 0, data.Length);
                writer.WriteEndElement();

                writer.Flush();
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Clears the reply and sendFailures; unusableMethods is kept, so earlier failures still
        /// appear in later reports.
        /// </summary>
        public void Restart() {
            response = null;
            sendFailures.Clear();
        }

        /// <summary>
        /// Three states let WebReachable tell "not probed yet" apart from a cached result.
        /// </summary>
        private enum LazyBool {
            Unknown,
            True,
            False
        }

        /// <summary>
        /// Owner window for the save dialog and for reply popups.
        /// </summary>
        public IWin32Window ParentWindow {
            get { return parentWindow; }
            set { parentWindow = value; }
        }

        public string Version {
            get { return version; }
        }

        /// <summary>
        /// Sets the address that FeedbackDetails writes; null leaves it out.
        /// </summary>
        internal void SetEmailAddress(string address) {
            emailAddress = address;
        }
    }
}
