namespace Pritelio.RawDataReader.Interfaces
{
    /// <summary>
    /// Information about a portion (which may be the whole) of a data file to be used by the reader.
    /// </summary>
    public interface ISampleSelectedForImport
    {
        string Name { get; }
        string FileName { get; }
        string FileNameTag { get; }

        /// <summary>
        /// Reader-specific bytes identifying the selected portion of the file.
        /// </summary>
        byte[] Parameters { get; }

        bool IsMseData { get; }

        /// <summary>
        /// IsDataBinned says whether scans carry ion mobility bins; AreBinsQuadTime only applies
        /// when they do.
        /// </summary>
        bool IsDataBinned { get; }

        bool AreBinsQuadTime { get; }

    }
}
