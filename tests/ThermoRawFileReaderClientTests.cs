/*
 * Loads the Thermo reader's parts through MEF, taking exports by contract name from the assembly
 * that holds SharedReader. It checks the import methods' file choice, stream opening, service
 * start-up and scan reading, then the inclusion list writer and its line merging. Every import
 * method is reached through both the LC-MS and the metabolomics contract. The standard and FT-ICR
 * variants behave alike except for the file tag and the filter strength value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Example;
using MsmsImportExport;
using ThermoRawFileReaderClient;
using WcfRawDataReaderClient;
using Xunit;

namespace Tests
{
    public class ThermoRawFileReaderClientTests
    {
        private static List<Export> Exports(string contract)
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(SharedReader).Assembly));
            // The definition matches on contract name only and allows zero or more exports, so an
            // unknown contract yields an empty list.
            return container.GetExports(new ImportDefinition(e => e.ContractName == contract, contract, ImportCardinality.ZeroOrMore, false, false)).ToList();
        }

        private static List<IGenericDataReader> ImportMethods()
        {
            return Exports("Pritelio.Evteza.Lcms.MsDataImportCreateJobMethod2")
                .Concat(Exports("Pritelio.Evteza.Metabolomics.MsDataImportCreateJobMethod2"))
                .Select(e => (IGenericDataReader)e.Value).ToList();
        }

        /// <summary>
        /// Builds a peak as the exporter reads it: an m/z plus start and end retention times under
        /// the exporter's keys.
        /// </summary>
        private static IDictionary<string, object> Peak(double mz, double startMinutes, double endMinutes)
        {
            return new Dictionary<string, object>
            {
                { "mz", mz },
                { PeakToExportFormat.RetentionTimeStartKey, TimeSpan.FromMinutes(startMinutes) },
                { PeakToExportFormat.RetentionTimeEndKey, TimeSpan.FromMinutes(endMinutes) }
            };
        }

        [Fact]
        public void ImportMethodsAreFoundByContractAndChooseFiles()
        {
            var lcms = Exports("Pritelio.Evteza.Lcms.MsDataImportCreateJobMethod2");
            Assert.Equal(new[] { "Thermo (.raw)|C7F2BE70-AC00-4C3E-B4EE-C62065B2AC7E", "Thermo FT-ICR (.raw)|E48A7D69-9F7F-4B62-B1D7-92413576CF7A" },
                lcms.Select(e => e.Metadata["Name"] + "|" + e.Metadata["MethodIdentifier"]).OrderBy(x => x));
            Assert.Equal(2, Exports("Pritelio.Evteza.Metabolomics.MsDataImportCreateJobMethod2").Count);

            foreach (var method in ImportMethods())
            {
                // Sample names drop the .raw extension whatever its case, and FT-ICR methods add
                // the tag .FT.
                var chosen = ((SharedReader)method).ChooseSamples(new[] { "/data/a.raw", "/data/b.RAW" }).ToList();
                Assert.Equal(new[] { "a", "b" }, chosen.Select(f => f["name"]));
                Assert.Equal(method is ThermoFtIcrLcmsReaderApi || method is ThermoFtIcrMetabolomicsReaderApi ? ".FT" : "", chosen[0]["fileNameTag"]);
                IEnumerable<IDictionary<string, object>> opened = null;
                // OpenFiles shows one dialog, and closing it yields no files.
                Assert.Single(Helpers.CloseDialogsDuring(() => opened = method.OpenFiles(null)));
                Assert.Empty(opened);
            }
        }

        [Fact]
        public void StreamsOpenTheFileOrSayWhyNot()
        {
            var folder = Helpers.TempFolder();
            var file = Path.Combine(folder.FullName, "run.raw");
            File.WriteAllText(file, "raw");
            foreach (var method in ImportMethods())
            {
                using (var stream = method.Streams(file, new byte[0]).Single())
                {
                    // The stream covers the three bytes written above.
                    Assert.Equal(3, stream.Length);
                }
                // A missing folder, an empty name and a missing file in an existing folder each
                // raise InvalidOperationException; only the last wraps FileNotFoundException.
                Assert.Equal("File does not exist", Assert.Throws<InvalidOperationException>(() => method.Streams(Path.Combine(folder.FullName, "missing", "run.raw"), new byte[0])).Message);
                Assert.Equal("Invalid file name", Assert.Throws<InvalidOperationException>(() => method.Streams("", new byte[0])).Message);
                Assert.IsType<FileNotFoundException>(Assert.Throws<InvalidOperationException>(() => method.Streams(Path.Combine(folder.FullName, "none.raw"), new byte[0])).InnerException);
            }
        }

        [Fact]
        public void CreateReaderStartsTheServiceBesideTheAssemblyAndFtIcrScansGetNoFilterStrength()
        {
            var scanFile = Helpers.RepositoryPath("examples/scans.txt");
            foreach (var method in ImportMethods())
            {
                // Starting the service fails here, and the message names the executable's path
                // under ThermoRawFileReader.
                var failure = Assert.Throws<RemoteServerFaileToStartException>(() => method.CreateReader(scanFile, new byte[0]));
                Assert.Contains(Path.Combine("ThermoRawFileReader", "ThermoRawFileReaderService.exe"), failure.Message);

                using (var reader = new ApplicationSideDictionaryScanReader(new TextScanFileReader().CreateReader(scanFile, null)))
                {
                    var expected = method is ThermoFtIcrLcmsReaderApi || method is ThermoFtIcrMetabolomicsReaderApi ? (double?)0 : null;
                    // FT-ICR methods set the filter strength multiplier to 0; the others give
                    // null.
                    Assert.Equal(expected, method.ReadNextScan(reader)["filterStrengthMultiplier"]);
                    method.ReadNextScan(reader);
                    method.ReadNextScan(reader);
                    // The example file yields three scans, so the fourth read returns null.
                    Assert.Null(method.ReadNextScan(reader));
                }
            }
        }

        [Fact]
        public void InclusionListWriterAsksForTheExtraTimeAndMergesOverlaps()
        {
            var peaks = new[] { Peak(301.14159, 10.0, 10.5), Peak(301.1420, 10.6, 11.0), Peak(512.2612, 10.2, 10.4) };
            var export = Exports("Pritelio.Evteza.Lcms.InclusionListWriter2").Single();
            Assert.Equal("Thermo Finnigan inclusion list", export.Metadata["Name"]);
            var write = (Action<IEnumerable<IDictionary<string, object>>, Stream>)((ExportedDelegate)export.Value)
                .CreateDelegate(typeof(Action<IEnumerable<IDictionary<string, object>>, Stream>));
            var stream = new MemoryStream();
            // The writer asks for extra minutes in a dialog, which is set to 0.25 before it
            // closes.
            var asked = Helpers.CloseDialogsDuring(() => write(peaks, stream),
                form => Helpers.Find<NumericUpDown>(form, "extraMinutes").Value = 0.25m);

            Assert.Single(asked);
            // Both 301 peaks round to 301.14. Widened by 0.25 they run 9.75-10.75 and 10.35-11.25,
            // overlap, and merge to 9.75-11.25. The 512.26 peak becomes 9.95-10.65.
            Assert.Equal("301.14\t9.75\t11.25\r\n512.26\t9.95\t10.65\r\n".Replace("\r\n", Environment.NewLine), Encoding.ASCII.GetString(stream.ToArray()));

            var withoutDialog = new MemoryStream();
            // Calling the exporter with the same 0.25 minutes gives the same bytes without a
            // dialog.
            ThermoFinniganInclusionListExporter.Export(peaks, withoutDialog, TimeSpan.FromMinutes(0.25));
            Assert.Equal(stream.ToArray(), withoutDialog.ToArray());
        }

        [Fact]
        public void LinesMergeOnlyWhenTheSameMzOverlaps()
        {
            var lines = new[]
            {
                new InclusionListLine { MzText = "400.10", TimeMin = 20, TimeMax = 21 },
                new InclusionListLine { MzText = "400.10", TimeMin = 5, TimeMax = 6 },
                new InclusionListLine { MzText = "400.20", TimeMin = 5.5, TimeMax = 6 },
                new InclusionListLine { MzText = "400.10", TimeMin = 6.3, TimeMax = 7 },
                new InclusionListLine { MzText = "400.10", TimeMin = 5.2, TimeMax = 5.4 }
            };
            // At zero margin, 5.2-5.4 lies inside 5-6 and is absorbed, while 6.3-7 and 20-21 stay
            // apart. 400.20 is never merged with 400.10 despite overlapping times. Output sorts by
            // m/z text, then start.
            Assert.Equal(new[] { "400.10 5-6", "400.10 6.3-7", "400.10 20-21", "400.20 5.5-6" },
                MergeOverlappingLines.CreatedMerged(lines, 0).Select(l => l.MzText + " " + l.TimeMin + "-" + l.TimeMax));
            // A 0.2 margin widens 5-6 to 4.8-6.2 and 6.3-7 to 6.1-7.2; these now overlap and merge
            // to 4.8-7.2.
            Assert.Equal(new[] { "400.10 4.8-7.2", "400.10 19.8-21.2", "400.20 5.3-6.2" },
                MergeOverlappingLines.CreatedMerged(lines, 0.2).Select(l => string.Format("{0} {1:0.##}-{2:0.##}", l.MzText, l.TimeMin, l.TimeMax)));
            // The minimum and maximum come straight from the start and end keys.
            Assert.Equal(TimeSpan.FromMinutes(10.2), PeakToExportFormat.ChooseMinimumRetentionTime(Peak(1, 10.2, 10.4)));
            Assert.Equal(TimeSpan.FromMinutes(10.4), PeakToExportFormat.ChooseMaximumRetentionTime(Peak(1, 10.2, 10.4)));
        }
    }
}
