/*
 * Corrects a scan's mass array in place, or one m/z value.
 */
using Pritelio.RawDataReader.Interfaces;

namespace BrukerFolderReaderService {
	public interface IMzCalibrator {
		void Calibrate(float[] masses, float[] intensities, ProfiledOrCentroided indicatedDataType);
		double Calibrate(double mz);
	}
}
