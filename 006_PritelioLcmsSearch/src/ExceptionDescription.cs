/*
 * Bundles an exception with a message and a title in a read-only holder. The constructor stores
 * all three as given, with no null checks.
 */
using System;

namespace Pritelio.Lcms.Search
{
    public class ExceptionDescription
    {
        private readonly Exception exception;
        private readonly string message;
        private readonly string title;

        public ExceptionDescription(Exception exception, string message, string title)
        {
            this.exception = exception;
            this.message = message;
            this.title = title;
        }

        public Exception Exception { get { return exception; } }

        public string Message { get { return message; } }

        public string Title { get { return title; } }
    }
}
