namespace WcfRawDataReaderClient
{
    /// <summary>
    /// A reader offered to the LC-MS (proteomics) import.
    /// </summary>
    public interface ILcmsDataReader : IGenericDataReader
    {
    }

    /// <summary>
    /// A reader offered to the metabolomics import.
    /// </summary>
    public interface IMetabolomicsDataReader : IGenericDataReader
    {
    }
}
