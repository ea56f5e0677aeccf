/*
 * Wraps an EdalReader and calibrates each scan as it is read. When the inner reader advances, the
 * scan is post-processed and stored in Current. Scans without a precursor m/z have their mass
 * arrays corrected in place. Other scans only have the precursor m/z corrected.
 */
using Pritelio.RawDataReader.Interfaces;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	public class BrukerFolderReader : IBrukerDataReader {
		private readonly IMzCalibrator calibrator;
		private readonly IBrukerDataReader reader;

		public BrukerFolderReader(System.IO.FileSystemInfo file, IMzCalibrator calibrator, ProfiledOrCentroided expectedMsDataType) {
			this.calibrator = calibrator;
			reader = new EdalReader(file, expectedMsDataType);
		}

		public bool MoveNext() {
			bool moveNext = reader.MoveNext();
			if (moveNext)
				Current = PostProcessScan(reader.Current);
			return moveNext;
		}

		public RemoteSideScanData Current { get; private set; }

		/// <summary>
		/// With MzCalibrator the order of scans matters: a precursor m/z is shifted by the
		/// correction left by the most recent scans that found both calibrants.
		/// </summary>
		protected RemoteSideScanData PostProcessScan(RemoteSideScanData scan) {
			if (double.IsNaN(scan.RemoteScanDescription.PrecursorMz))
				for (int i = 0; i < scan.Masses.Length; i++)
					calibrator.Calibrate(scan.Masses[i], scan.Intensities[i], scan.RemoteScanDescription.IndicatedDataType);
			else
				scan.RemoteScanDescription.PrecursorMz = calibrator.Calibrate(scan.RemoteScanDescription.PrecursorMz);
			return scan;
		}
	}
}
