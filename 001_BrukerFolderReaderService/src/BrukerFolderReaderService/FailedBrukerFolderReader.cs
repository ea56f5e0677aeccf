/*
 * Reader with no scans: MoveNext always returns false and Current is always null.
 */
using WcfRawDataReaderService;

namespace BrukerFolderReaderService {
	public class FailedBrukerFolderReader : IBrukerDataReader {
		public bool MoveNext() {
			return false;
		}

		public RemoteSideScanData Current { get { return null; } }
	}
}
