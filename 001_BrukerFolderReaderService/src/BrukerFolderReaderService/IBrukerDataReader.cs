/*
 * Forward-only scan source: MoveNext advances and Current holds the scan reached.
 */
using Pritelio.RawDataReader.Interfaces;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	public interface IBrukerDataReader {
		bool MoveNext();
		RemoteSideScanData Current { get; }
	}
}
