/*
 * Corrects m/z values from two calibrant compounds found in a scan. Each calibrant's error is
 * smoothed across scans by its own moving average. A line through the two smoothed errors is added
 * to every mass. The line persists, so scans lacking a calibrant and later single m/z values reuse
 * it; before any line exists, values pass through unchanged.
 */
using System;
using Pritelio.RawDataReader.Interfaces;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	public class MzCalibrator : IMzCalibrator {
		private readonly ExponentialMovingAverage average1 = new ExponentialMovingAverage(100);
		private readonly ExponentialMovingAverage average2 = new ExponentialMovingAverage(100);
		private LineSection linearCalibrator;

		public double IntensityCutoff { get; set; }

		public double MzWindow { get; set; }

		public double CalibrationMz1 { get; set; }

		public double CalibrationMz2 { get; set; }

		public int CalibrationCharge1 { get; set; }

		public int CalibrationCharge2 { get; set; }

		public void Calibrate(float[] masses, float[] intensities, ProfiledOrCentroided indicatedDataType) {
			CreateLinearCalibrator(masses, intensities, indicatedDataType);
			if (linearCalibrator != null) {
				for (int i = 0; i < masses.Length; i++)
					masses[i] = (float)Calibrate(masses[i]);
			}
		}

		/// <summary>
		/// Adds the interpolated error at mz, e.g. errors -0.002 at 500 and 0.004 at 1000 give
		/// +0.001 at 750, so 750 becomes 750.001.
		/// </summary>
		public double Calibrate(double mz) {
			if (linearCalibrator != null)
				mz += linearCalibrator.Y(mz);
			return mz;
		}

		private void CreateLinearCalibrator(float[] masses, float[] intensities, ProfiledOrCentroided indicatedDataType) {
			double calibrantError1 = CalibrantError(CalibrationMz1, CalibrationCharge1, masses, intensities, indicatedDataType);
			double calibrantError2 = CalibrantError(CalibrationMz2, CalibrationCharge2, masses, intensities, indicatedDataType);
			// Both calibrants must be found in the same scan. Otherwise neither average is updated
			// and the previous line stays.
			if (!double.IsNaN(calibrantError1) && !double.IsNaN(calibrantError2)) {
				double error1 = average1.Update(calibrantError1);
				double error2 = average2.Update(calibrantError2);
				linearCalibrator = new LineSection(CalibrationMz1, error1, CalibrationMz2, error2);
			}
		}

		/// <summary>
		/// Returns expected minus observed m/z, or NaN in three cases: a peak is missing, the
		/// calibrant is below IntensityCutoff, or the observed spacing strays from
		/// 1.00335483780/charge by more than MzWindow/10. Example: calibrant 500, charge 2, peaks
		/// at 500.002 and 500.504 deviate by -0.00032, within 0.005 for MzWindow 0.05, giving
		/// -0.002.
		/// </summary>
		private double CalibrantError(double calibrantMz, int calibrantCharge, float[] masses, float[] intensities, ProfiledOrCentroided indicatedDataType) {
			var peak1 = CreatePeak(calibrantMz, masses, intensities, indicatedDataType);
			var peak2 = CreatePeak(calibrantMz + 1.00335483780 / calibrantCharge, masses, intensities, indicatedDataType);
			if (peak2 == null || peak1 == null || peak1.Intensity < IntensityCutoff)
				return double.NaN;
			double mzDelta = peak1.MZ - peak2.MZ + 1.00335483780 / calibrantCharge;
			if (Math.Abs(mzDelta) > MzWindow / 10.0)
				return double.NaN;
			return calibrantMz - peak1.MZ;
		}

		/// <summary>
		/// Any other data type yields null, which makes the calibrant error NaN.
		/// </summary>
		private PeakPoint CreatePeak(double calibrantMz, float[] masses, float[] intensities, ProfiledOrCentroided indicatedScanType) {
			switch (indicatedScanType) {
				case ProfiledOrCentroided.Profiled:
					return CreateProfiledPeak(calibrantMz, masses, intensities);
				case ProfiledOrCentroided.Centroided:
					return CreateCentroidedPeak(calibrantMz, masses, intensities);
				default:
					return null;
			}
		}

		private PeakPoint CreateCentroidedPeak(double calibrantMz, float[] masses, float[] intensities) {
			int peakIndex = FindPeakIndex(calibrantMz, masses, intensities);
			if (peakIndex < 0)
				return null;
			return new PeakPoint { MZ = masses[peakIndex], Intensity = intensities[peakIndex] };
		}

		private class PeakPoint {
			public float MZ { get; set; }
			public float Intensity { get; set; }
		}

		/// <summary>
		/// Each edge walks outward from the apex while intensity keeps falling. Samples from the
		/// left edge through the right edge go to the builder. A single-point peak gives null.
		/// </summary>
		private PeakPoint CreateProfiledPeak(double calibrantMz, float[] masses, float[] intensities) {
			int peakIndex = FindPeakIndex(calibrantMz, masses, intensities);
			if (peakIndex < 0)
				return null;
			int leftIndex = FindPeakEdgeIndex(peakIndex, intensities, -1);
			int rightIndex = FindPeakEdgeIndex(peakIndex, intensities, +1);
			var peakBuilder = new PeakModelBuilder();
			for (int index = leftIndex; index <= rightIndex; index++)
				peakBuilder.Add(new LcmsSample(masses[index], intensities[index]), false);
			if (leftIndex == rightIndex)
				return null;
			PeakModel peak = peakBuilder.CreatePeakModel();
			return new PeakPoint { MZ = peak.MZ, Intensity = peak.Intensity };
		}

		/// <summary>
		/// Steps by delta while each next intensity is strictly lower. It stops before a rise or an
		/// equal value, or at the array end.
		/// </summary>
		private static int FindPeakEdgeIndex(int startIndex, float[] intensities, int delta) {
			int result = startIndex;
			for (int index = startIndex + delta; index >= 0 && index < intensities.Length; index += delta) {
				if (intensities[index] >= intensities[result])
					break;
				result = index;
			}
			return result;
		}

		/// <summary>
		/// Needs masses sorted ascending. It starts at the first mass at or above calibrantMz -
		/// MzWindow and scans up to calibrantMz + MzWindow, keeping the first index of the highest
		/// intensity. Returns -1 if the window is empty.
		/// </summary>
		private int FindPeakIndex(double calibrantMz, float[] masses, float[] intensities) {
			int index = FindIndex(calibrantMz - MzWindow, masses);
			int maxIntensityIndex = -1;
			float maxIntensity = float.MinValue;
			for (double stopping = (float)calibrantMz + MzWindow; index < masses.Length && masses[index] < stopping; index++) {
				if (intensities[index] <= maxIntensity)
					continue;
				maxIntensityIndex = index;
				maxIntensity = intensities[index];
			}
			return maxIntensityIndex;
		}

		/// <summary>
		/// A negative BinarySearch result is complemented into the first larger element's index,
		/// which is masses.Length when the value exceeds all.
		/// </summary>
		public static int FindIndex(double value, float[] masses) {
			int index = Array.BinarySearch(masses, (float)value);
			if (index < 0)
				index = ~index;
			return index;
		}
	}
}
