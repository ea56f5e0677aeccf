// Stand-in for Bruker's EDAL COM library (CompassXtract), which can't be had here. It fills the
// EDAL names that EdalReader uses by reading a plain text file, spectra.txt, in the analysis
// folder. Each spectrum starts with a line "spectrum"; the lines after it, until the next
// "spectrum", give its values, one keyword a line:
//   stage 2                        MS/MS stage (1 = full scan)
//   rt 61.5                        retention time in seconds
//   polarity positive              positive, negative or unknown
//   precursor 445.12               isolation m/z, for stage 2 and up
//   line 322.048 1000 ...          centroided (line) data: m/z intensity pairs
//   profile 322.040 120 ...        profile data: m/z intensity pairs
// Empty lines and lines starting with # are ignored. A spectrum without line or profile data
// has no points of that type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace EDAL {
	public class MSAnalysis : IMSAnalysis {
		private MSSpectrumCollection spectra;

		public MSSpectrumCollection MSSpectrumCollection {
			get { return spectra; }
		}

		public void Open(string DataFilePath) {
			spectra = new MSSpectrumCollection();
			MSSpectrum current = null;
			foreach (var rawLine in File.ReadAllLines(Path.Combine(DataFilePath, "spectra.txt"))) {
				var words = rawLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
					continue;
				if (words[0] == "spectrum") {
					current = new MSSpectrum();
					spectra.Add(current);
					continue;
				}
				if (current == null)
					throw new InvalidDataException("spectra.txt: \"" + rawLine + "\" comes before the first spectrum.");
				var values = words[0] == "polarity" ? null : words.Skip(1).Select(w => double.Parse(w, CultureInfo.InvariantCulture)).ToArray();
				switch (words[0]) {
					case "stage":
						current.MSMSStage = (int)values[0];
						break;
					case "rt":
						current.RetentionTime = values[0];
						break;
					case "polarity":
						current.Polarity = words[1] == "positive" ? SpectrumPolarity.IonPolarity_Positive
							: words[1] == "negative" ? SpectrumPolarity.IonPolarity_Negative
							: SpectrumPolarity.IonPolarity_Unknown;
						break;
					case "precursor":
						current.Precursor = values[0];
						break;
					case "line":
						current.Points[SpectrumTypes.SpectrumType_Line] = values;
						break;
					case "profile":
						current.Points[SpectrumTypes.SpectrumType_Profile] = values;
						break;
					default:
						throw new InvalidDataException("spectra.txt: unknown keyword \"" + words[0] + "\".");
				}
			}
		}
	}

	public class MSSpectrumCollection : IMSSpectrumCollection {
		private readonly List<IMSSpectrum> spectra = new List<IMSSpectrum>();

		internal void Add(IMSSpectrum spectrum) {
			spectra.Add(spectrum);
		}

		/// <summary>
		/// Indices run from 1 to Count, as in EDAL.
		/// </summary>
		public IMSSpectrum this[int index] {
			get { return spectra[index - 1]; }
		}

		public int Count {
			get { return spectra.Count; }
		}

		public IEnumerator GetEnumerator() {
			return spectra.GetEnumerator();
		}
	}

	public class MSSpectrum : IMSSpectrum {
		internal readonly Dictionary<SpectrumTypes, double[]> Points = new Dictionary<SpectrumTypes, double[]>();
		internal double Precursor = double.NaN;

		public int MSMSStage { get; internal set; }

		public double RetentionTime { get; internal set; }

		public SpectrumPolarity Polarity { get; internal set; }

		/// <summary>
		/// Gives the point count and the masses and intensities as double arrays.
		/// </summary>
		public int GetMassIntensityValues(SpectrumTypes spectrumType, out object pMasses, out object pIntensities) {
			double[] pairs;
			Points.TryGetValue(spectrumType, out pairs);
			pairs = pairs ?? new double[0];
			pMasses = Enumerable.Range(0, pairs.Length / 2).Select(i => pairs[2 * i]).ToArray();
			pIntensities = Enumerable.Range(0, pairs.Length / 2).Select(i => pairs[2 * i + 1]).ToArray();
			return pairs.Length / 2;
		}

		/// <summary>
		/// The precursor is at [0, 0]; a spectrum without one gives an empty array.
		/// </summary>
		public int GetIsolationData(out object pMasses, out Array pIsolationModi) {
			var hasPrecursor = !double.IsNaN(Precursor);
			var masses = new double[hasPrecursor ? 1 : 0, hasPrecursor ? 1 : 0];
			if (hasPrecursor)
				masses[0, 0] = Precursor;
			pMasses = masses;
			pIsolationModi = hasPrecursor ? new[] { IsolationModes.IsolMode_On } : new IsolationModes[0];
			return hasPrecursor ? 1 : 0;
		}
	}
}
