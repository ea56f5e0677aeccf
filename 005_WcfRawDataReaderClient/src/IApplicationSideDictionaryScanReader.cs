/*
 * Declares a disposable reader that yields scans one at a time as string-keyed dictionaries.
 */
using System;
using System.Collections.Generic;
using Pritelio.RawDataReader.Interfaces;

namespace WcfRawDataReaderClient
{
    public interface IApplicationSideDictionaryScanReader : IDisposable
    {
        IDictionary<string, object> TryReadNext();
    }
}
