/*
 * A title and value string pair describing one sample metadata item.
 */
namespace Pritelio.RawDataReader.Interfaces
{
    public interface ISampleMetaData
    {
        string Title { get; }
        string Value { get; }
    }
}
