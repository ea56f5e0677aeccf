/*
 * Entry point for the reader process, which starts the exception reporter first. With DEBUG, a
 * path and a type word, it reads the folder without calibration and prints each scan's fields and
 * progress to the console. With any other first argument, it starts the server on that argument
 * with a FolderReaderService. With no arguments it does nothing more.
 */
using System;
using System.IO;
using System.Linq;
using Pritelio.CustomerService.Reporting;
using Pritelio.RawDataReader.Interfaces;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	static class Program {
		private static UnhandledExceptionReporter exceptionReporter;

		[STAThread]
		static void Main(string[] args) {
			exceptionReporter = new UnhandledExceptionReporter("Bruker Folder Loader");
			exceptionReporter.Start();
			int percentComplete = 0;
			if (args.Length > 2 && args[0] == "DEBUG") {
				string file = args[1];
				// A type word containing "profile", in any case, selects profiled data; anything
				// else means centroided.
				ProfiledOrCentroided type = args[2].ToLowerInvariant().Contains("profile") ?ProfiledOrCentroided.Profiled : ProfiledOrCentroided.Centroided;
				var reader = new BrukerFolderReader(new FileInfo(file), new NoMzCalibration(), type);
				while (reader.MoveNext()) {
					Console.WriteLine("----------------------------");
					Print("Scannumber", reader.Current.RemoteScanDescription.ScanNumber);
					Print("rt", reader.Current.RemoteScanDescription.RetentionTime.TotalMinutes);
					Print("IonizationPolarity", (int)reader.Current.RemoteScanDescription.IonizationPolarity);
					Print("IndicatedDataType", (int)reader.Current.RemoteScanDescription.IndicatedDataType);
					Print("Masses.Length", reader.Current.Masses.Length);
					Print("Intensities.Length", reader.Current.Intensities.Length);
					Print("PrecursorMz", reader.Current.RemoteScanDescription.PrecursorMz);
					int pc = reader.Current.RemoteScanDescription.PercentComplete;
					// Progress prints only when the percentage rises, so each rounded value
					// appears once.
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

		private static void Print(string name, double value) {
			Console.WriteLine("{0} edal:{1}", name, value);
		}
	}
}
