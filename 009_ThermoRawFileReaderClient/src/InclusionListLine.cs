namespace MsmsImportExport
{
    /// <summary>
    /// One line of an inclusion list: an m/z, its text as written, and a retention-time window in
    /// minutes.
    /// </summary>
    public class InclusionListLine
    {
        public double MZ { get; set; }
        public string MzText { get; set; }
        public double TimeMin { get; set; }
        public double TimeMax { get; set; }
    }
}
