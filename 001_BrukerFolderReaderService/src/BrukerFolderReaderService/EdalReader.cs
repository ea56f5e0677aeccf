/*
 * Reads spectra one at a time through the EDAL COM interfaces and turns each into a
 * RemoteSideScanData. The constructor opens the analysis and takes its spectrum collection.
 * MoveNext walks that collection by a 1-based scan counter and skips spectra that come back
 * without masses. ReadCurrentScan gathers the retention time, precursor m/z, polarity and mass and
 * intensity arrays for the spectrum at the counter.
 */
using System;
using System.Linq;
using Pritelio.RawDataReader.Interfaces;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	public class EdalReader : IBrukerDataReader {
		private readonly EDAL.IMSAnalysis analysis;
		private readonly EDAL.IMSSpectrumCollection spectra;
		/// <summary>
		/// Last scan number read. It starts at 0 and is raised before each read, so spectra are
		/// fetched with indexes 1 through Count.
		/// </summary>
		private int currentScanNumber;
		private readonly ProfiledOrCentroided expectedMsDataType;

		public EdalReader(System.IO.FileSystemInfo analysisFile, ProfiledOrCentroided expectedMsDataType) {
			string analysisDir = analysisFile.FullName;
			// A .baf or .yep path is replaced by its containing directory, and any other path is
			// opened as given. The extension test is case-sensitive.
			if (analysisFile.Extension == ".baf" || analysisFile.Extension == ".yep")
				analysisDir = System.IO.Path.GetDirectoryName(analysisFile.FullName);

			this.expectedMsDataType = expectedMsDataType;
			analysis = new EDAL.MSAnalysis();
			analysis.Open(analysisDir);
			spectra = analysis.MSSpectrumCollection;
		}

		public RemoteSideScanData Current { get; private set; }

		public bool MoveNext() {
			RemoteSideScanData result = null;
			// Loops until a scan with at least one mass turns up or the counter passes Count. At
			// the end Current becomes null and false is returned, and later calls keep returning
			// false because the counter only grows.
			while (result == null && ++currentScanNumber <= spectra.Count) {
				result = ReadCurrentScan();
				if (result == null || result.Masses[0].Length == 0)
					result = null;
			}
			Current = result;
			return Current != null;
		}

		private RemoteSideScanData ReadCurrentScan() {
			EDAL.IMSSpectrum spectrum = spectra[currentScanNumber];
			var rt = TimeSpan.FromSeconds(spectrum.RetentionTime);
			double precursorMz = ReadPrecursorMz(spectrum);
			Polarity polarity = ReadPolarity(spectrum);
			Tuple<float[], float[], ProfiledOrCentroided> data = ReadSpectrum(spectrum, expectedMsDataType);
			// A scan with a precursor that was read as profile data with no points is retried as a
			// line spectrum, which is kept if it has points. IndicatedDataType then reports
			// Centroided.
			if (expectedMsDataType == ProfiledOrCentroided.Profiled && !double.IsNaN(precursorMz) && data.Item1.Length == 0) {
				Tuple<float[], float[], ProfiledOrCentroided> backupData = ReadSpectrum(spectrum, ProfiledOrCentroided.Centroided);
				if (backupData.Item1.Length > 0)
					data = backupData;
			}
			return new RemoteSideScanData {
				RemoteScanDescription = new RemoteSideScanDescription {
					ScanNumber = currentScanNumber,
					RetentionTime = rt,
					IonizationPolarity = polarity,
					PrecursorMz = precursorMz,
					IndicatedDataType = data.Item3,
					PercentComplete = (int)Math.Round(currentScanNumber * 100.0 / spectra.Count)
				},
				Masses = new[]{ data.Item1 },
				Intensities = new[] { data.Item2 }
			};
		}

		/// <summary>
		/// Only spectra with an MS stage above 1 get a precursor, taken from element [0,0] of the
		/// isolation data. NaN is returned for stage 1 or lower, or when that data is empty.
		/// </summary>
		private static double ReadPrecursorMz(EDAL.IMSSpectrum spectrum) {
			int msStage = spectrum.MSMSStage;
			double precursorMz = Double.NaN;
			if (msStage > 1) {
				object isolationData;
				Array isolationModi;
				spectrum.GetIsolationData(out isolationData, out isolationModi);
				var isolationData2D = (double[,])isolationData;
				if (isolationData2D.GetLength(0) > 0 && isolationData2D.GetLength(1) > 0)
					precursorMz = isolationData2D[0, 0];
			}
			return precursorMz;
		}

		private static Tuple<float[], float[], ProfiledOrCentroided> ReadSpectrum(EDAL.IMSSpectrum spectrum, ProfiledOrCentroided dataType) {
			var spectrumType = dataType == ProfiledOrCentroided.Profiled ? EDAL.SpectrumTypes.SpectrumType_Profile : EDAL.SpectrumTypes.SpectrumType_Line;
			object massesData, intensitiesData;
			// When the returned count is zero or less, the out values are ignored and empty arrays
			// come back. Otherwise the doubles are narrowed to float.
			int count = spectrum.GetMassIntensityValues(spectrumType, out massesData, out intensitiesData);
			double[] masses = new double[0];
			double[] intensities = new double[0];
			if (count > 0) {
				masses = (double[])massesData;
				intensities = (double[])intensitiesData;
			}
			return Tuple.Create(masses.Select(m => (float)m).ToArray(), intensities.Select(m => (float)m).ToArray(), dataType);
		}

		/// <summary>
		/// Any value outside the three listed polarities also maps to Unknown.
		/// </summary>
		private static Polarity ReadPolarity(EDAL.IMSSpectrum spectrum) {
			switch (spectrum.Polarity) {
				case EDAL.SpectrumPolarity.IonPolarity_Negative:
					return Polarity.Negative;
				case EDAL.SpectrumPolarity.IonPolarity_Positive:
					return Polarity.Positive;
				case EDAL.SpectrumPolarity.IonPolarity_Unknown:
					return Polarity.Unknown;
				default:
					return Polarity.Unknown;
			}
		}


		public static EDAL.IsolationModes IsoUnknown = EDAL.IsolationModes.IsolMode_Unknown;
	}
}
