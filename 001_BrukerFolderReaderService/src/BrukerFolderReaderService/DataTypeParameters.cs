/*
 * Reads the expected data type from the first byte of a parameter block. A nonzero byte means
 * profiled and zero means centroided.
 */
using System;
using System.Linq;
using Pritelio.RawDataReader.Interfaces;

namespace BrukerFolderReaderService {
	public class DataTypeParameters {
		private readonly ProfiledOrCentroided expectedDataType;

		private DataTypeParameters(ProfiledOrCentroided expectedDataType) {
			this.expectedDataType = expectedDataType;
		}

		/// <summary>
		/// The byte is removed from the caller's array through ref, so the rest can go on to
		/// MzCalibratorParameters.Deserialize. An empty array makes BitConverter.ToBoolean throw.
		/// </summary>
		public static DataTypeParameters Deserialize(ref byte[] parameters) {
			byte[] parameterBytes = parameters.Take(1).ToArray();
			parameters = parameters.Skip(1).ToArray();
			bool isProfile = BitConverter.ToBoolean(parameterBytes, 0);
			return new DataTypeParameters(isProfile ? ProfiledOrCentroided.Profiled : ProfiledOrCentroided.Centroided);
		}

		public ProfiledOrCentroided ExpectedDataType { get { return expectedDataType; } }
	}
}
