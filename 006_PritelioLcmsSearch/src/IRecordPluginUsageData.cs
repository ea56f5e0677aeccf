/*
 * Receives one user action at a time for usage recording.
 */
namespace Pritelio.Lcms.Search
{
    public interface IRecordPluginUsageData
    {
        void RecordAction(IRecordPluginUserAction userAction);
    }
}
