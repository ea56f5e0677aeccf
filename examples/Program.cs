/*
 * Runs one example command, chosen by the first argument, for each library part. The parts are CSV
 * culture sniffing and reading, the report form and silent submission, the import wizard, the
 * scan-reader adapter, plug-in import methods found by contract, the inclusion-list writer,
 * ion-type parsing and list helpers. Main looks the command up in Commands and passes it the
 * remaining arguments. The value the command returns becomes the exit code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Globalization;
using System.IO;
using System.Linq;
using Pritelio.Atlanta.CsvParse;
using Pritelio.CustomerService.Reporting;
using Pritelio.Evteza.Core;
using Pritelio.Lcms.Search;
using ThermoRawFileReaderClient;
using WcfRawDataReaderClient;

namespace Example
{
    /// <summary>
    /// One short command per library part: Example.exe &lt;command&gt; [arguments].
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Keys are the command names typed on the command line, and they are listed when none
        /// matches.
        /// </summary>
        private static readonly Dictionary<string, Func<string[], int>> Commands = new Dictionary<string, Func<string[], int>>
        {
            { "csv", Csv },
            { "report-form", ReportForm },
            { "report-silent", ReportSilent },
            { "search", Search },
            { "wizard", Wizard },
            { "adapter", Adapter },
            { "host", Host },
            { "inclusion-list", InclusionList },
            { "core", Core },
        };

        public static int Main(string[] args)
        {
            Func<string[], int> command;
            // No arguments or an unknown command prints the command names and exits with 1.
            if (args.Length == 0 || !Commands.TryGetValue(args[0], out command))
            {
                Console.WriteLine("commands: " + string.Join(", ", Commands.Keys));
                return 1;
            }
            // The command name is dropped, so each command sees its own arguments from index 0.
            return command(args.Skip(1).ToArray());
        }

        // 003: csv <file> <numeric columns, comma-separated> <other columns, comma-separated>
        private static int Csv(string[] args)
        {
            // args[1] names the columns read as numbers; args[2], if given, names the columns
            // copied as text.
            var numeric = args[1].Split(',');
            var other = args.Length > 2 ? args[2].Split(',') : new string[0];
            CultureInfo culture;
            // The file is opened once to sniff the culture and again to read it from the start
            // with that culture.
            using (var reader = File.OpenText(args[0]))
            {
                culture = CsvFormatSniffer.SniffCultureFromFile(reader, numeric, other);
            }
            Console.WriteLine("culture: '{0}', list separator '{1}', decimal separator '{2}'", culture.Name,
                culture.TextInfo.ListSeparator, culture.NumberFormat.NumberDecimalSeparator);
            // true tells the reader that the first line holds headers; the field separator is the
            // first character of the sniffed list separator.
            using (var csv = new CsvReader(File.OpenText(args[0]), true, culture.TextInfo.ListSeparator[0]))
            {
                // Writes the header line, numeric columns first and then the others.
                CsvWriting.WriteLine(culture, Console.Out, numeric.Concat(other));
                while (csv.ReadNextRecord())
                {
                    // An empty numeric field becomes NaN, and the rest parse with the sniffed
                    // culture, so 1,5 is 1.5 where the decimal separator is a comma.
                    CsvWriting.WriteLine(culture, Console.Out, numeric
                        .Select(c => csv[csv.GetFieldIndex(c)])
                        .Select(f => (object)(f.Length == 0 ? double.NaN : double.Parse(f, culture)))
                        .Concat(other.Select(c => csv[csv.GetFieldIndex(c)])));
                }
            }
            return 0;
        }

        // 004: report-form [request]: SubmitForm for a sample report (untick the computer
        // specification under Mono)
        private static int ReportForm(string[] args)
        {
            var report = new Report
            {
                Contact = Report.CreateContactNode("Example", null).OuterXml,
                Details = "<SampleDetails>An example report</SampleDetails>"
            };
            using (var form = new SubmitForm { Report = report })
            {
                // The word request anywhere in the arguments makes the submission a request.
                form.SubmissionType = args.Contains("request") ? SubmissionType.Request : SubmissionType.Report;
                Console.WriteLine("SubmitForm closed: {0}", form.ShowDialog());
            }
            return 0;
        }

        // 004: report-silent <changeset>: experience-tracking data sent, with no UI, to the
        // ReportServiceUrl of Example.exe.config. SubmitSilentlyViaWeb does the same with the
        // computer specification, which is Windows only, so under Mono it is left out here.
        private static int ReportSilent(string[] args)
        {
            var data = System.Text.Encoding.UTF8.GetBytes("used: " + string.Join(" ", Commands.Keys));
            // The Mono.Runtime type exists only under Mono, so there the path without the computer
            // specification is taken; the changeset defaults to local.
            var sent = Type.GetType("Mono.Runtime") == null
                ? ReportSubmitterForExperienceTracking.SubmitSilentlyViaWeb("Example", null, data, args.FirstOrDefault() ?? "local")
                : SubmitSilentlyWithoutComputerSpecification(data, args.FirstOrDefault() ?? "local");
            Console.WriteLine(sent ? "submitted" : "not submitted");
            // Exit code 0 when the report was sent, 1 otherwise.
            return sent ? 0 : 1;
        }

        private static bool SubmitSilentlyWithoutComputerSpecification(byte[] data, string changeset)
        {
            // The details element is fixed, the tracking data is the byte array given, and
            // messages to the user are turned off.
            var report = new Report
            {
                Contact = Report.CreateContactNode("Example", null).OuterXml,
                Details = "<ExperienceTrackingReport/>",
                GetCustomerExperienceTrackingData = () => data,
                UseGuiToDisplayMessagesToUser = false
            };
            report.AddExtraDetails("Changeset", changeset);
            // SendViaWeb's result tells whether the report went through.
            return new ReportSubmitter(new IgnoreNotificationsAboutSendingFail(), string.Empty, false, report, SubmissionType.Report, false).SendViaWeb();
        }

        // 005: wizard: the import wizard with two pages (needs a display)
        private static int Wizard(string[] args)
        {
            using (var wizard = new ImportWizard())
            {
                wizard.AddPage(new WizardPage("Select your runs", "Tick to confirm the runs are chosen.", "The runs are chosen"));
                wizard.AddPage(new WizardPage("Import", "Tick to confirm the import.", "Import these runs"));
                Console.WriteLine("wizard closed: {0}", wizard.ShowDialog());
            }
            return 0;
        }

        // 005: adapter <scan file>...: SingleBinGenericDataReader over the example's text scan reader
        private static int Adapter(string[] args)
        {
            // The file list is static on the reader type and is set before the adapter's OpenFiles
            // runs.
            TextScanFileReader.Files = args;
            IGenericDataReader adapter = new SingleBinGenericDataReader<TextScanFileReader>();
            // Each file is a dictionary; name, fileName and parameters are the entries used here.
            foreach (var file in adapter.OpenFiles(null))
            {
                Console.WriteLine("{0} ({1})", file["name"], file["fileName"]);
                using (var reader = adapter.CreateReader((string)file["fileName"], (byte[])file["parameters"]))
                {
                    IDictionary<string, object> scan;
                    while ((scan = adapter.ReadNextScan(reader)) != null)
                    {
                        // A NaN precursor marks a full scan, which goes through MS
                        // post-processing; other scans are printed as read.
                        var processed = double.IsNaN((double)scan["precursor"]) ? adapter.PostProcessMSMethods(reader, scan) : scan;
                        // The processed masses are read as Array, so the count works whatever the
                        // element type.
                        Console.WriteLine("  scan {0} at {1}, precursor {2}: {3} peaks, {4} after post-processing", scan["scanNumber"], scan["retentionTime"],
                            scan["precursor"], ((float[])scan["masses"]).Length, ((Array)processed["masses"]).Length);
                    }
                    // Printed after the last scan of the file.
                    Console.WriteLine("  " + adapter.GetConversionDetails(reader));
                }
            }
            return 0;
        }

        private static readonly string[] ImportContracts =
        {
            "Pritelio.Evteza.Lcms.MsDataImportCreateJobMethod2",
            "Pritelio.Evteza.Metabolomics.MsDataImportCreateJobMethod2"
        };

        /// <summary>
        /// The desktop application's part: the exports of a contract in the plug-in assembly.
        /// </summary>
        private static IEnumerable<Export> PluginExports(string contract)
        {
            // Builds a new container over the assembly holding SharedReader on each call.
            var container = new CompositionContainer(new AssemblyCatalog(typeof(SharedReader).Assembly));
            // With ZeroOrMore, a contract nobody exports gives an empty list rather than an error.
            return container.GetExports(new ImportDefinition(e => e.ContractName == contract, contract, ImportCardinality.ZeroOrMore, false, false));
        }

        // 009: host <file.raw>...: finds the Thermo import methods by contract and calls into them
        private static int Host(string[] args)
        {
            // Each import method exported under either contract, in the order of ImportContracts.
            foreach (var export in ImportContracts.SelectMany(PluginExports))
            {
                Console.WriteLine("{0}: {1} [{2}]", export.Definition.ContractName, export.Metadata["Name"], export.Metadata["MethodIdentifier"]);
                var method = (IGenericDataReader)export.Value;
                // Each chosen file carries fileName and fileNameTag entries.
                foreach (var file in ((SharedReader)method).ChooseSamples(args))
                {
                    Console.WriteLine("  chosen {0}, tag '{1}'", file["fileName"], file["fileNameTag"]);
                }
                // args[0] is the file passed to Streams and CreateReader. An
                // InvalidOperationException from them is printed and the loop goes on; other
                // exceptions stop the program.
                try
                {
                    foreach (var stream in method.Streams(args[0], new byte[0]))
                    {
                        Console.WriteLine("  stream of {0} bytes", stream.Length);
                        // Each stream is disposed once its length is printed.
                        stream.Dispose();
                    }
                    method.CreateReader(args[0], new byte[0]).Dispose();
                }
                catch (InvalidOperationException e)
                {
                    Console.WriteLine("  {0}: {1}", e.GetType().Name, e.Message);
                }
                // scans.txt, next to the executable, is read through a local scan reader wrapped
                // as a dictionary reader and then handed to the plug-in method.
                using (var reader = new ApplicationSideDictionaryScanReader(new TextScanFileReader().CreateReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scans.txt"), null)))
                {
                    // A null multiplier prints as not set.
                    Console.WriteLine("  first scan's filter strength multiplier: {0}", method.ReadNextScan(reader)["filterStrengthMultiplier"] ?? "not set");
                }
            }
            return 0;
        }

        // 009: inclusion-list <output file> [extra minutes]: the MEF writer asks for the extra
        // time in its dialog; with the minutes given, the explicit overload writes without one
        private static int InclusionList(string[] args)
        {
            // Three peaks near 445.12 and one at 512.26, each with a start and end retention time
            // in minutes.
            var peaks = new[] { Peak(445.1201, 10.0, 10.5), Peak(445.1204, 10.6, 11.0), Peak(512.2612, 20.0, 21.0), Peak(445.1199, 30.0, 30.5) };
            using (var stream = File.Create(args[0]))
            {
                if (args.Length > 1)
                {
                    // The minutes parse with the invariant culture, so 0.5 means 30 seconds in any
                    // locale.
                    ThermoFinniganInclusionListExporter.Export(peaks, stream, TimeSpan.FromMinutes(double.Parse(args[1], CultureInfo.InvariantCulture)));
                }
                else
                {
                    // Single throws unless exactly one writer is exported under this contract.
                    var export = PluginExports("Pritelio.Evteza.Lcms.InclusionListWriter2").Single();
                    Console.WriteLine("{0} ({1})", export.Metadata["Name"], export.Metadata["FileFilter"]);
                    // The exported delegate becomes a typed Action taking the peaks and the output
                    // stream.
                    var write = (Action<IEnumerable<IDictionary<string, object>>, Stream>)((ExportedDelegate)export.Value)
                        .CreateDelegate(typeof(Action<IEnumerable<IDictionary<string, object>>, Stream>));
                    write(peaks, stream);
                }
            }
            // Read after the using block has closed the stream, so everything written is in the
            // file.
            Console.Write(File.ReadAllText(args[0]));
            return 0;
        }

        private static IDictionary<string, object> Peak(double mz, double startMinutes, double endMinutes)
        {
            // An mz entry, plus the start and end times under the keys that PeakToExportFormat
            // defines.
            return new Dictionary<string, object>
            {
                { "mz", mz },
                { MsmsImportExport.PeakToExportFormat.RetentionTimeStartKey, TimeSpan.FromMinutes(startMinutes) },
                { MsmsImportExport.PeakToExportFormat.RetentionTimeEndKey, TimeSpan.FromMinutes(endMinutes) }
            };
        }

        // 006: search b -h2o y "" ... (fragment/loss pairs)
        private static int Search(string[] args)
        {
            // Arguments are taken in pairs and a last unpaired one is skipped, so five arguments
            // give two pairs.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                Console.WriteLine("{0}{1} -> {2}", args[i], args[i + 1], IonTypeConversion.DetermineTypeFromFragmentAndLossStrings(args[i], args[i + 1]));
            }
            // Pairs counts whole pairs as args.Length / 2, and First is the first argument or
            // null.
            var action = RecordPluginUserAction.FromAnonymousType("Search", new { Pairs = args.Length / 2, First = args.FirstOrDefault() });
            Console.WriteLine("{0}: {1}", action.Name, string.Join(" ", action.Attributes));
            return 0;
        }

        // 008: core <count> <seed>
        private static int Core(string[] args)
        {
            // A list of count zeros, which Fill then overwrites.
            var list = new List<int>(new int[int.Parse(args[0])]);
            list.Fill(i => i + 1);
            // The second argument is the seed passed to Shuffle.
            list.Shuffle(int.Parse(args[1]));
            Console.WriteLine("shuffled: " + string.Join(" ", list));
            // Lists every IonType value.
            Console.WriteLine("ion types: " + string.Join(" ", EnumExtensions.GetValues<IonType>()));
            return 0;
        }
    }
}
