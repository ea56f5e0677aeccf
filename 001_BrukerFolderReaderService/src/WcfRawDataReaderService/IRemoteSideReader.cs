using System;
using System.ServiceModel;

namespace WcfRawDataReaderService {
	/// <summary>
	/// The service side of the reader contract. Name and namespace match the client's contract, so
	/// every operation's action matches too.
	/// </summary>
	[ServiceContract(Name = "IRemoteSideReader", Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public interface IRemoteSideReader {
		[OperationContract]
		void Open(string fileName, byte[] parameters);

		bool RequiresBackgroundProcessing { [OperationContract] get; }

		[OperationContract]
		bool MoveNext();

		[OperationContract]
		string GetConversionDetails();

		[OperationContract]
		RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, bool[] saturated, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime);

		[OperationContract]
		RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ);

		[OperationContract]
		RemoteSideScanData Current();
	}
}
