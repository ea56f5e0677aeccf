/*
 * Adapts a reader supplied by a derived class to the service contract. Open attaches to the
 * client's channel and then opens the reader. MoveNext and Current step through the scans, and
 * GetConversionDetails returns the messages the derived class has added. Calls are expected in the
 * order Open, then MoveNext followed by Current for each scan. When the channel closes or faults,
 * EndSession closes the reader and sets an event that other code in the assembly can wait on.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;

namespace WcfRawDataReaderService {
	/// <summary>
	/// Maps the contract's operations onto a reader that a derived class opens. One instance serves
	/// one client session; when the session ends the reader is closed.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public abstract class RemoteSideReaderService : IRemoteSideReader {
		/// <summary>
		/// Information and error elements in the order AddInformationDetails and AddErrorDetails
		/// were called; nothing removes them.
		/// </summary>
		private readonly List<XElement> conversionDetails = new List<XElement>();
		/// <summary>
		/// Starts unset and is set only after CloseReader has run at the end of the session.
		/// </summary>
		private readonly ManualResetEvent sessionEnded = new ManualResetEvent(false);

		internal WaitHandle SessionEnded { get { return sessionEnded; } }

		public void Open(string fileName, byte[] parameters) {
			var context = OperationContext.Current;
			// OperationContext.Current is null when Open is called outside a service operation;
			// then no handlers are attached and this class never sets the session-ended event.
			if (context != null) {
				context.Channel.Closed += (sender, e) => EndSession();
				context.Channel.Faulted += (sender, e) => EndSession();
			}
			OpenReader(fileName, parameters);
		}

		private void EndSession() {
			// Closed and Faulted can both fire for one channel; once the event is set, a later
			// notification skips CloseReader.
			if (!sessionEnded.WaitOne(0)) {
				CloseReader();
				sessionEnded.Set();
			}
		}

		public abstract bool RequiresBackgroundProcessing { get; }

		public bool MoveNext() {
			return ReaderMoveNext();
		}

		public RemoteSideScanData Current() {
			return ReaderCurrentScan;
		}

		/// <summary>
		/// The messages added so far, in order, as an XML document.
		/// </summary>
		public string GetConversionDetails() {
			// For example, one information message with text Done and no link gives
			// <ConversionDetails><Information>Done</Information></ConversionDetails>.
			return new XElement("ConversionDetails", conversionDetails).ToString();
		}

		public RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, bool[] saturated, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime) {
			// The arrays are returned as they came in, wrapped in the data contract the client
			// expects.
			return new RemoteSideProcessedMSScan {
				Masses = masses,
				Intensities = intensities,
				Saturated = saturated,
				LowerAreas = lowerAreas,
				HigherAreas = higherAreas,
				RetentionTime = retentionTime
			};
		}

		public RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ) {
			return new RemoteSideProcessedMsmsScan {
				Masses = masses,
				Intensities = intensities,
				RetentionTime = retentionTime,
				ScanNumber = scanNumber,
				PrecursorMz = precursorMZ
			};
		}

		protected void AddInformationDetails(ConversionDetailsMessage message) {
			conversionDetails.Add(ToElement("Information", message));
		}

		protected void AddErrorDetails(ConversionDetailsMessage message) {
			conversionDetails.Add(ToElement("Error", message));
		}

		private static XElement ToElement(string kind, ConversionDetailsMessage message) {
			var element = new XElement(kind, message.Text);
			// A message without a link gives a bare element; with one, Item1 becomes the link
			// attribute and Item2 the linkText attribute.
			if (message.Link != null)
				element.Add(new XAttribute("link", message.Link.Item1), new XAttribute("linkText", message.Link.Item2));
			return element;
		}

		protected abstract void OpenReader(string fileName, byte[] parameters);

		protected abstract bool ReaderMoveNext();

		/// <summary>
		/// Read by Current after each MoveNext that returned true.
		/// </summary>
		protected abstract RemoteSideScanData ReaderCurrentScan { get; }

		protected abstract void CloseReader();
	}
}
