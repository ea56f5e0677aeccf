/*
 * Declares a disposable reader that hands out traces as single-bin scan data.
 */
using System;

namespace WcfRawDataReaderClient
{
    public interface ITraceReader : IDisposable
    {
        ISingleBinScanData TryNextTrace();
    }
}
