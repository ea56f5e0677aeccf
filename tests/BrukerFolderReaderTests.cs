/*
 * Exercises the Bruker folder reader service on the Sample.d stub folder in two ways: as a child
 * process in its debug listing mode, and in process through Open, MoveNext and Current. Parameters
 * builds the byte array that Open takes. DataTypeParameters.Deserialize and
 * MzCalibratorParameters.Deserialize split those same bytes. The remaining tests drive
 * MzCalibrator directly with synthetic centroided and profile scans. They show how calibrant
 * intensity, charge and isotope spacing decide whether a scan fits a new correction line or keeps
 * the previous one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BrukerFolderReaderService;
using Pritelio.RawDataReader.Interfaces;
using WcfRawDataReaderService;
using Xunit;

namespace Tests
{
    public class BrukerFolderReaderTests
    {
        public static readonly string SampleFolder = Helpers.RepositoryPath("stubs/EDAL/Sample.d");

        /// <summary>
        /// The data-type byte, then the 45 calibration bytes: calibrants 322.0481 (charge 1) and
        /// 461.5085 (charge 2) in a 0.02 m/z window above intensity 100.
        /// </summary>
        public static byte[] Parameters(bool profile, bool calibrate, int charge2 = 2)
        {
            // BinaryWriter writes a bool as one byte, an int as four and a double as eight, so the
            // array is 1+4+1+8+8+8+8+4+4 = 46 bytes. The first byte is the data type and the other
            // 45 are the calibration block. The tests below read the window, second m/z and charge
            // back from these positions, so the order of writes must not change.
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(profile);
            writer.Write(0);
            writer.Write(calibrate);
            writer.Write(100.0);
            writer.Write(0.02);
            writer.Write(322.0481);
            writer.Write(461.5085);
            writer.Write(1);
            writer.Write(charge2);
            return stream.ToArray();
        }

        /// <summary>
        /// Drains the service's cursor: MoveNext advances and Current returns the scan there, so
        /// scans come back in the service's own order.
        /// </summary>
        private static List<RemoteSideScanData> ReadAll(FolderReaderService service)
        {
            var scans = new List<RemoteSideScanData>();
            while (service.MoveNext())
            {
                scans.Add(service.Current());
            }
            return scans;
        }

        [Fact]
        public void DebugListingPrintsEveryScanThenRisingProgress()
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrukerFolderReaderService.exe");
            // Runs the built service executable under mono with the DEBUG argument, the sample
            // folder and the word profile, and captures its standard output.
            var start = new ProcessStartInfo("mono", string.Format("\"{0}\" DEBUG \"{1}\" profile", exe, SampleFolder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            string output;
            using (var process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // output pipe.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
            // The listing has scan numbers 1, 2, 4 and 5, with no scan 3.
            Assert.Equal(new[] { "1", "2", "4", "5" }, Regex.Matches(output, @"Scannumber edal:(\d+)").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("PrecursorMz edal:400.2001", output);
            Assert.Contains("IndicatedDataType edal:2", output);
            var progress = Regex.Matches(output, @"(\d+)% complete").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
            // Each percentage equals its listed scan number times 20, so the gap at scan 3 shows
            // as a jump from 40 to 80.
            Assert.Equal(new[] { 20, 40, 80, 100 }, progress);
        }

        [Fact]
        public void ServiceSessionCalibratesScansAndReportsTheTable()
        {
            var service = new FolderReaderService();
            // Profile data with calibration on; this session needs no background processing.
            service.Open(SampleFolder, Parameters(true, true));
            Assert.False(service.RequiresBackgroundProcessing);
            var scans = ReadAll(service);

            Assert.Equal(new[] { 1, 2, 4, 5 }, scans.Select(s => s.RemoteScanDescription.ScanNumber));
            Assert.Equal(new[] { Polarity.Positive, Polarity.Positive, Polarity.Negative, Polarity.Negative }, scans.Select(s => s.RemoteScanDescription.IonizationPolarity).ToArray());
            var fullScan = scans[0];
            Assert.Equal(ProfiledOrCentroided.Profiled, fullScan.RemoteScanDescription.IndicatedDataType);
            Assert.Equal(TimeSpan.FromSeconds(60), fullScan.RemoteScanDescription.RetentionTime);
            // Scan 1's calibrants were seen 0.005 and 0.008 low: the apex samples move up by that.
            Assert.Equal(322.0481, fullScan.Masses[0][4], 0.0006);
            // The second calibrant's index among the profile samples is not fixed, so it is picked
            // as the one sample within 0.0015 of its m/z.
            Assert.Equal(461.5085, fullScan.Masses[0].Single(m => Math.Abs(m - 461.5085) < 0.0015), 0.0006);
            // The MS/MS precursor takes the line left by the full scan before it.
            var line = new LineSection(322.0481, 0.005, 461.5085, 0.008);
            // The expected precursor is the raw 400.2001 shifted by the line's value at that m/z,
            // within 0.0006.
            Assert.Equal(400.2001 + line.Y(400.2001), scans[1].RemoteScanDescription.PrecursorMz, 0.0006);
            Assert.Equal(ProfiledOrCentroided.Centroided, scans[1].RemoteScanDescription.IndicatedDataType);

            // GetConversionDetails returns XML whose single Information element holds an indented
            // text table of the calibration settings, with one block per compound.
            var details = XElement.Parse(service.GetConversionDetails());
            var table = details.Elements("Information").Single().Value;
            Assert.Contains("m/z calibration" + Environment.NewLine + "    Intensity threshold: 100", table);
            Assert.Contains("    Compound 2" + Environment.NewLine + "        m/z: 461.5085" + Environment.NewLine + "        charge: 2", table);

            // Here PostProcessMsms returns the given precursor and masses unchanged.
            var processed = service.PostProcessMsms(new[] { 1.0 }, new[] { 2.0 }, TimeSpan.FromMinutes(1), 2, 400.2);
            Assert.Equal(400.2, processed.PrecursorMz);
            Assert.Equal(new[] { 1.0 }, processed.Masses);
        }

        [Fact]
        public void WithoutCalibrationScansPassUnchangedAndNoDetailsAreAdded()
        {
            var service = new FolderReaderService();
            // With profile false and calibration off, masses keep their exact float values, the
            // data type reads Centroided and the details XML has no child elements.
            service.Open(SampleFolder, Parameters(false, false));
            var scans = ReadAll(service);
            Assert.Equal(322.0431f, scans[0].Masses[0][0]);
            Assert.Equal(ProfiledOrCentroided.Centroided, scans[0].RemoteScanDescription.IndicatedDataType);
            Assert.Equal(400.2001, scans[1].RemoteScanDescription.PrecursorMz, 0.00006);
            Assert.Empty(XElement.Parse(service.GetConversionDetails()).Elements());
        }

        [Fact]
        public void FailedOpens()
        {
            // Cutting the array to 40 bytes ends inside the first calibrant charge. The bytes up
            // to both calibrant m/z values take 38, so the four-byte int needs bytes 38 to 41 and
            // the read runs out.
            Assert.Throws<EndOfStreamException>(() => new FolderReaderService().Open(SampleFolder, Parameters(true, true).Take(40).ToArray()));
            // An empty array fails with ArgumentException or a subclass, which ThrowsAny accepts.
            Assert.ThrowsAny<ArgumentException>(() => new FolderReaderService().Open(SampleFolder, new byte[0]));
            Assert.Throws<DirectoryNotFoundException>(() => new FolderReaderService().Open(Path.Combine(SampleFolder, "missing.d"), Parameters(true, false)));
        }

        [Fact]
        public void ParametersParseIntoTheCalibrator()
        {
            var parameters = Parameters(true, true);
            Assert.Equal(46, parameters.Length);
            // Deserialize takes the array by ref and strips the byte it consumed, leaving the
            // 45-byte calibration block for MzCalibratorParameters.
            Assert.Equal(ProfiledOrCentroided.Profiled, DataTypeParameters.Deserialize(ref parameters).ExpectedDataType);
            Assert.Equal(45, parameters.Length);
            var calibration = MzCalibratorParameters.Deserialize(parameters);
            Assert.True(calibration.PerformCalibration);
            var calibrator = Assert.IsType<MzCalibrator>(calibration.CreateCalibrator());
            Assert.Equal(461.5085, calibrator.CalibrationMz2);
            Assert.Equal(2, calibrator.CalibrationCharge2);
            Assert.Equal(0.02, calibrator.MzWindow);

            // Skip(1) drops the data-type byte by hand. With calibration off, the factory yields
            // NoMzCalibration and the table is a one-line note.
            var off = Parameters(false, false).Skip(1).ToArray();
            Assert.IsType<NoMzCalibration>(MzCalibratorParameters.Deserialize(off).CreateCalibrator());
            Assert.Equal("No m/z calibration", MzCalibratorParameters.Deserialize(off).ToParameterStringTable());
        }

        /// <summary>
        /// Uses the same settings that Parameters writes, so results match the service tests.
        /// </summary>
        private static MzCalibrator Calibrator(int charge2 = 2)
        {
            return new MzCalibrator
            {
                IntensityCutoff = 100, MzWindow = 0.02,
                CalibrationMz1 = 322.0481, CalibrationMz2 = 461.5085,
                CalibrationCharge1 = 1, CalibrationCharge2 = charge2
            };
        }

        /// <summary>
        /// A symmetric seven-point peak shape with its maximum at index 3.
        /// </summary>
        private static readonly float[] Shape = { 0.02f, 0.1f, 0.4f, 1f, 0.4f, 0.1f, 0.02f };

        private static void Profile(float[] apexes, float intensity, out float[] masses, out float[] intensities)
        {
            // Each apex expands to seven samples 0.002 apart, from apex-0.006 to apex+0.006, so
            // apex i lands at index 7*i+3. Intensities are the shape scaled by the given height.
            masses = apexes.SelectMany(a => Enumerable.Range(-3, 7).Select(k => a + k * 0.002f)).ToArray();
            intensities = apexes.SelectMany(a => Shape.Select(f => f * intensity)).ToArray();
        }

        [Fact]
        public void CalibrationFitsFromBothCalibrantsIncludingCharge2()
        {
            var calibrator = Calibrator();
            // Before any scan has fitted a line, calibrating a single m/z returns it unchanged.
            Assert.Equal(400.0, calibrator.Calibrate(400.0));

            // Centroided: both calibrants and their isotopes (charge 2: 0.5017 above).
            var masses = new[] { 322.0431f, 323.0465f, 461.5005f, 462.0022f };
            // Both calibrants read low: 322.0431 by 0.005 and 461.5005 by 0.008. Their isotopes
            // sit 1.0034 and 0.5017 above, which fits charges 1 and 2, so the fitted line moves
            // both onto their calibrants.
            calibrator.Calibrate(masses, new float[] { 1000, 300, 800, 300 }, ProfiledOrCentroided.Centroided);
            Assert.Equal(322.0481, masses[0], 0.0006);
            Assert.Equal(461.5085, masses[2], 0.0006);

            // A scan missing a calibrant keeps the line; a weak calibrant does too.
            var missing = new[] { 322.0431f, 323.0465f };
            // With no second calibrant there is no new fit, so the earlier +0.005 still applies to
            // 322.0431.
            calibrator.Calibrate(missing, new float[] { 1000, 300 }, ProfiledOrCentroided.Centroided);
            Assert.Equal(322.0481, missing[0], 0.0006);
            var weak = new[] { 322.0331f, 323.0365f, 461.4905f, 461.9922f };
            // Intensity 50 is under the cutoff of 100, so calibrant 1 is rejected and the old line
            // is reused: 322.0331 + 0.005 gives 322.0381.
            calibrator.Calibrate(weak, new float[] { 50, 30, 800, 300 }, ProfiledOrCentroided.Centroided);
            Assert.Equal(322.0381, weak[0], 0.0006);

            // The charge-2 isotope spacing does not fit a calibrant said to be of charge 1.
            var wrongCharge = Calibrator(1);
            var unchanged = new[] { 322.0431f, 323.0465f, 461.5005f, 462.0022f };
            // The gap 462.0022 - 461.5005 = 0.5017 does not fit charge 1, so calibrant 2 is
            // unmatched. This calibrator has never fitted a line, so the masses and the
            // single-value Calibrate stay as given.
            wrongCharge.Calibrate(unchanged, new float[] { 1000, 300, 800, 300 }, ProfiledOrCentroided.Centroided);
            Assert.Equal(322.0431f, unchanged[0]);
            Assert.Equal(400.0, wrongCharge.Calibrate(400.0));

            // An isotope 0.01 further off than its spacing is not the calibrant's isotope.
            var farIsotope = Calibrator();
            // 323.0565 - 322.0431 = 1.0134, which is 0.01 beyond the 1.0034 gap, so the first
            // calibrant is unmatched on a fresh calibrator and nothing moves.
            var unfitted = new[] { 322.0431f, 323.0565f, 461.5005f, 462.0022f };
            farIsotope.Calibrate(unfitted, new float[] { 1000, 300, 800, 300 }, ProfiledOrCentroided.Centroided);
            Assert.Equal(322.0431f, unfitted[0]);
        }

        [Fact]
        public void ASymmetricProfilePeakIsModelledAtItsApex()
        {
            float[] masses, intensities;
            Profile(new[] { 322.0431f, 323.0465f, 461.5005f, 462.0022f }, 1000, out masses, out intensities);
            var calibrator = Calibrator();
            calibrator.Calibrate(masses, intensities, ProfiledOrCentroided.Profiled);
            // Each peak's centroid is its apex, so both apexes land on their calibrants; the first
            // peak starts at index 0.
            Assert.Equal(322.0481, masses[3], 0.00006);
            // The third apex, 461.5005, is at index 2*7+3 = 17.
            Assert.Equal(461.5085, masses[17], 0.00006);
        }
    }
}
