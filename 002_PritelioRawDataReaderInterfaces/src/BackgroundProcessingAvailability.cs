/*
 * Holds whether background processing can run and, if not, why. Only the Available and
 * NotAvailable factories create instances, because the constructor is private.
 */
using System.Diagnostics.CodeAnalysis;

namespace Pritelio.RawDataReader.Interfaces
{
    public struct BackgroundProcessingAvailability
    {
        /// <summary>
        /// Being a struct, a default instance has CanBePerformed false and a null Reason.
        /// </summary>
        readonly bool canBePerformed;
        readonly string reason;
        private BackgroundProcessingAvailability(bool canBePerformed, string reason)
        {
            this.canBePerformed = canBePerformed;
            this.reason = reason;
        }
        public static BackgroundProcessingAvailability Available()
        {
            // An available result carries an empty reason rather than null.
            return new BackgroundProcessingAvailability(true, string.Empty);
        }

        public static BackgroundProcessingAvailability NotAvailable(string reason)
        {
            return new BackgroundProcessingAvailability(false, reason);
        }

        public bool CanBePerformed
        {
            get { return this.canBePerformed; }
        }

        public string Reason
        {
            get { return this.reason; }
        }
    }
}
