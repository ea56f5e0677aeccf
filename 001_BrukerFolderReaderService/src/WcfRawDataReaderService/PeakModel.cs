using System.Collections.Generic;
using System.Linq;

namespace WcfRawDataReaderService {
	/// <summary>
	/// One profile sample: an m/z value and its intensity.
	/// </summary>
	public class LcmsSample {
		public LcmsSample(float mz, float intensity) {
			Mz = mz;
			Intensity = intensity;
		}

		public float Mz { get; private set; }

		public float Intensity { get; private set; }
	}

	/// <summary>
	/// A peak's m/z (the intensity-weighted centroid of its samples) and intensity (its apex).
	/// </summary>
	public class PeakModel {
		public float MZ { get; set; }

		public float Intensity { get; set; }
	}

	/// <summary>
	/// Collects the profile samples of one peak.
	/// </summary>
	public class PeakModelBuilder {
		private readonly List<LcmsSample> samples = new List<LcmsSample>();

		/// <summary>
		/// The flag marks a saturated sample; every sample takes part in the model alike.
		/// </summary>
		public void Add(LcmsSample sample, bool isSaturated) {
			samples.Add(sample);
		}

		public PeakModel CreatePeakModel() {
			return new PeakModel {
				MZ = (float)(samples.Sum(s => (double)s.Mz * s.Intensity) / samples.Sum(s => (double)s.Intensity)),
				Intensity = samples.Max(s => s.Intensity)
			};
		}
	}
}
