/*
 * A run with a name, a file system source and parameter bytes. It also maps a sample time to a
 * double reference spectrum index and signals when processing completes.
 */
using System;
using System.IO;
using System.Reactive;

namespace Pritelio.Lcms.Search
{
    public interface IRun
    {
        /// <summary>
        /// Original run name, for example "C:\temp\myFile.raw"
        /// </summary>
        string Name { get; }

        FileSystemInfo Source { get; }

        byte[] Parameters { get; }

        double ToReferenceSpectrumIndex(TimeSpan sampleTime);

        IObservable<Unit> ProcessingCompleted { get; }
    }
}
