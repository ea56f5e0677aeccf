/*
 * Data contracts that carry one scan, and the post-processed MS and MS/MS scans, between the
 * reader service and its client. The client declares copies with the same contract names and
 * namespace. The types and member names here must stay in step with those copies for serialization
 * to match.
 */
using System;
using System.Runtime.Serialization;
using Pritelio.RawDataReader.Interfaces;

namespace WcfRawDataReaderService {
	/// <summary>
	/// One scan as it crosses the wire. Masses and Intensities hold one array per bin.
	/// </summary>
	[DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public class RemoteSideScanData {
		[DataMember]
		public RemoteSideScanDescription RemoteScanDescription { get; set; }

		/// <summary>
		/// The client flattens this bin after bin, separately from Intensities, so each bin here
		/// must have as many entries as the same bin of Intensities.
		/// </summary>
		[DataMember]
		public float[][] Masses { get; set; }

		[DataMember]
		public float[][] Intensities { get; set; }
	}

	[DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public class RemoteSideScanDescription {
		[DataMember]
		public int ScanNumber { get; set; }

		[DataMember]
		public TimeSpan RetentionTime { get; set; }

		[DataMember]
		public Polarity IonizationPolarity { get; set; }

		/// <summary>
		/// NaN for a full scan.
		/// </summary>
		[DataMember]
		public double PrecursorMz { get; set; }

		[DataMember]
		public ProfiledOrCentroided IndicatedDataType { get; set; }

		/// <summary>
		/// Passed to the client's scan description as it is.
		/// </summary>
		[DataMember]
		public int PercentComplete { get; set; }
	}

	/// <summary>
	/// The explicit Name equals the class name, which is also the name the client's copy declares.
	/// </summary>
	[DataContract(Name = "RemoteSideProcessedMSScan", Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public class RemoteSideProcessedMSScan {
		[DataMember]
		public float[] Masses { get; set; }

		[DataMember]
		public float[] Intensities { get; set; }

		[DataMember]
		public bool[] Saturated { get; set; }

		[DataMember]
		public float[] LowerAreas { get; set; }

		[DataMember]
		public float[] HigherAreas { get; set; }

		[DataMember]
		public TimeSpan RetentionTime { get; set; }
	}

	[DataContract(Name = "RemoteSideProcessedMsmsScan", Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public class RemoteSideProcessedMsmsScan {
		[DataMember]
		public double[] Masses { get; set; }

		[DataMember]
		public double[] Intensities { get; set; }

		[DataMember]
		public TimeSpan RetentionTime { get; set; }

		[DataMember]
		public int ScanNumber { get; set; }

		[DataMember]
		public double PrecursorMz { get; set; }
	}
}
