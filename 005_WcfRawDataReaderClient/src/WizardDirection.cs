/*
 * Steps a wizard page index forward or back by one.
 */
namespace WcfRawDataReaderClient
{
    public class WizardDirection
    {
        private static readonly WizardDirection _next = new WizardDirection(1);
        private static readonly WizardDirection _back = new WizardDirection(-1);
        private readonly int _pageIndexModifier;

        /// <summary>
        /// The private constructor makes the static Next and Back instances the only ones, so they
        /// can be compared by reference.
        /// </summary>
        private WizardDirection(int pageIndexModifier)
        {
            _pageIndexModifier = pageIndexModifier;
        }

        /// <summary>
        /// Adds the step without any bounds check. For example, Back.Navigate(0) returns -1, and
        /// Next.Navigate(4) returns 5 even if the last page has index 4.
        /// </summary>
        public int Navigate(int currentPageIndex)
        {
            return currentPageIndex + _pageIndexModifier;
        }

        public static WizardDirection Next
        {
            get
            {
                return _next;
            }
        }

        public static WizardDirection Back
        {
            get
            {
                return _back;
            }
        }
    }
}
