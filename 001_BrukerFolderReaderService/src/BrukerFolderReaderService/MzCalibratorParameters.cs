/*
 * Decodes calibration settings from a binary block and turns them into an IMzCalibrator or a
 * readable summary.
 */
using System.IO;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	public class MzCalibratorParameters {
		private double intensityCutoff;
		private double mzWindow;
		private double calibrationMz1;
		private double calibrationMz2;
		private int charge1;
		private int charge2;

		public bool PerformCalibration { get; private set; }

		private MzCalibratorParameters() {
		}

		/// <summary>
		/// Layout, read little-endian: a 4-byte integer that is discarded, a 1-byte flag, four
		/// doubles (intensity cutoff, m/z window, two calibrant m/z values) and two 4-byte charges,
		/// 45 bytes in all. Every field is read even when the flag is off, and shorter data throws
		/// EndOfStreamException.
		/// </summary>
		public static MzCalibratorParameters Deserialize(byte[] data) {
			var result = new MzCalibratorParameters();
			var memoryStream = new MemoryStream(data);
			var reader = new BinaryReader(memoryStream);
			reader.ReadInt32();
			result.PerformCalibration = reader.ReadBoolean();
			result.intensityCutoff = reader.ReadDouble();
			result.mzWindow = reader.ReadDouble();
			result.calibrationMz1 = reader.ReadDouble();
			result.calibrationMz2 = reader.ReadDouble();
			result.charge1 = reader.ReadInt32();
			result.charge2 = reader.ReadInt32();
			return result;
		}

		/// <summary>
		/// With calibration off, NoMzCalibration leaves values unchanged. Otherwise a new
		/// MzCalibrator starts without a correction line.
		/// </summary>
		public IMzCalibrator CreateCalibrator() {
			if (!PerformCalibration)
				return new NoMzCalibration();
			return new MzCalibrator {
				IntensityCutoff = intensityCutoff,
				MzWindow = mzWindow,
				CalibrationMz1 = calibrationMz1,
				CalibrationMz2 = calibrationMz2,
				CalibrationCharge1 = charge1,
				CalibrationCharge2 = charge2
			};
		}

		public string ToParameterStringTable() {
			if (!PerformCalibration)
				return "No m/z calibration";
			var builder = new ConversionDetailsMessageBuilder();
			builder.Add(0, "m/z calibration");
			builder.AddFormat(1, "Intensity threshold: {0}", intensityCutoff);
			builder.AddFormat(1, "m/z window: {0}", mzWindow);
			AppendCompound(builder, 1, calibrationMz1, charge1);
			AppendCompound(builder, 2, calibrationMz2, charge2);
			return builder.ToString();
		}

		private static void AppendCompound(ConversionDetailsMessageBuilder table, int compound, double mz, int charge) {
			table.AddFormat(1, "Compound {0}", compound);
			table.AddFormat(2, "m/z: {0}", mz);
			table.AddFormat(2, "charge: {0}", charge);
		}
	}
}
