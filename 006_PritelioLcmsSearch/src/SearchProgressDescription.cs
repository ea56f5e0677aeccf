/*
 * Progress report pairing the index of the run being processed with a message. Both values are
 * stored as given, without range or null checks.
 */
namespace Pritelio.Lcms.Search
{
    public class SearchProgressDescription
    {
        private readonly int processingRunIndex;
        private readonly string message;

        public SearchProgressDescription(int processingRunIndex, string message)
        {
            this.processingRunIndex = processingRunIndex;
            this.message = message;
        }

        public int ProcessingRunIndex { get { return processingRunIndex; } }

        public string Message { get { return message; } }
    }
}
