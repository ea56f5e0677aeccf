/*
 * Serves scans over the reader service. OpenReader decodes the parameter block, reports the
 * calibration settings when calibration is on, and builds a BrukerFolderReader. ReaderMoveNext and
 * ReaderCurrentScan pass straight through to that reader until CloseReader drops it.
 */
using System;
using System.IO;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	public class FolderReaderService : RemoteSideReaderService {
		private IBrukerDataReader reader;

		protected override void OpenReader(string fileName, byte[] parameters) {
			// The data type byte must be read first; it is removed from parameters, so the
			// calibration settings start at the next byte.
			DataTypeParameters typeParameters = DataTypeParameters.Deserialize(ref parameters);
			MzCalibratorParameters calibrationParameters = MzCalibratorParameters.Deserialize(parameters);
			if (calibrationParameters.PerformCalibration)
				AddInformationDetails(new ConversionDetailsMessage(calibrationParameters.ToParameterStringTable()));
			try {
				reader = new BrukerFolderReader(new FileInfo(fileName), calibrationParameters.CreateCalibrator(), typeParameters.ExpectedDataType);
			} catch (Exception ex) {
				reader = new FailedBrukerFolderReader();
				if (LooksLikeCompassNotInstalledException(ex))
					AddNeedCompassXtractMessage();
				else
					throw;
			}
		}

		private void AddNeedCompassXtractMessage() {
			AddErrorDetails(new ConversionDetailsMessage("To import Bruker data, you must install CompassXtract 32-bit v3.1.2 or greater from Bruker.",
				Tuple.Create(new Uri("faq://support.example/CompassXtractInstall"), "Download CompassXtract")));
		}

		/// <summary>
		/// Matches on message text only: either all three fragments of the first pattern, or the
		/// single fragment of the second.
		/// </summary>
		private static bool LooksLikeCompassNotInstalledException(Exception ex) {
			if (ex.Message.Contains("[CompassDataImpl::ctor]") &&
				ex.Message.Contains("EDAL.MSAnalysisClass") &&
				ex.Message.Contains("EDAL.IMSAnalysis2"))
				return true;
			if (ex.Message.Contains("[pwiz::CLI::msdata::ReaderList::read] Unknown exception"))
				return true;
			return false;
		}

		protected override bool ReaderMoveNext() {
			return reader.MoveNext();
		}

		protected override RemoteSideScanData ReaderCurrentScan { get { return reader.Current; } }

		public override bool RequiresBackgroundProcessing { get { return false; } }

		protected override void CloseReader() {
			reader = null;
		}
	}
}
