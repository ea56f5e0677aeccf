/*
 * Calibrator that does nothing: masses stay unchanged and each m/z is returned as given.
 */
using Pritelio.RawDataReader.Interfaces;

namespace BrukerFolderReaderService
{
    public class NoMzCalibration : IMzCalibrator 
    {
		public void Calibrate(float[] masses, float[] intensities, ProfiledOrCentroided indicatedDataType) {
		}

		public double Calibrate(double mz) {
			return mz;
		}
    }
}
