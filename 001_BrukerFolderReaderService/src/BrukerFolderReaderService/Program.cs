using System;
using System.IO;
using System.Linq;
using Pritelio.CustomerService.Reporting;
using Pritelio.RawDataReader.Interfaces;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	static class Program {
		private static UnhandledExceptionReporter exceptionReporter;

		/// <summary>
		/// Sets the main thread to a single-threaded COM apartment before any EDAL COM object is
		/// created.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			// The reporter starts first so that it covers failures in both modes.
			exceptionReporter = new UnhandledExceptionReporter("Bruker Folder Loader");
			exceptionReporter.Start();
			int percentComplete = 0;
			// Usage is DEBUG <path> <type>. A type containing "profile" in any case means
			// profiled; anything else means centroided. This run prints scan fields without
			// calibration.
			if (args.Length > 2 && args[0] == "DEBUG") {
				string file = args[1];
				ProfiledOrCentroided type = args[2].ToLowerInvariant().Contains("profile") ?ProfiledOrCentroided.Profiled : ProfiledOrCentroided.Centroided;
				var reader1 = new BrukerFolderReader(new FileInfo(file), new NoMzCalibration(), type);
				while (reader1.MoveNext()) {
					Console.WriteLine("----------------------------");
					Compare("Scannumber", reader1.Current.RemoteScanDescription.ScanNumber);
					Compare("rt", reader1.Current.RemoteScanDescription.RetentionTime.TotalMinutes);
					Compare("IonizationPolarity", (int)reader1.Current.RemoteScanDescription.IonizationPolarity);
					Compare("IndicatedDataType", (int)reader1.Current.RemoteScanDescription.IndicatedDataType);
					Compare("Masses.Length", reader1.Current.Masses.Length);
					Compare("Intensities.Length", reader1.Current.Intensities.Length);
					Compare("PrecursorMz", reader1.Current.RemoteScanDescription.PrecursorMz);
					int pc = reader1.Current.RemoteScanDescription.PercentComplete;
					// Progress prints only when the rounded percentage rises.
					if (pc > percentComplete) {
						percentComplete = pc;
						Console.WriteLine("{0}% complete", percentComplete);
					}
				}
			}
			else if (args.Length > 0) {
				Server.Start(args[0], new FolderReaderService());
			}
		}

		private static void Compare(string name, double edal) {
			Console.WriteLine("{0} edal:{1}", name, edal);
		}
	}
}
