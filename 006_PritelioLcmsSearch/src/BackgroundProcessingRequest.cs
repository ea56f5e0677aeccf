/*
 * Pairs a run with a byte array of parameters in a read-only holder. The array reference is stored
 * as given, so any caller holding it shares it.
 */
namespace Pritelio.Lcms.Search
{
    public class BackgroundProcessingRequest
    {
        private readonly IRun run;
        private readonly byte[] parameters;

        public BackgroundProcessingRequest(IRun run, byte[] parameters)
        {
            this.run = run;
            this.parameters = parameters;
        }

        public IRun Run { get { return run; } }

        public byte[] Parameters { get { return parameters; } }
    }
}
