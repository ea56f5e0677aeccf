/*
 * Adapts a tandem scan dictionary into IProcessedMsmsScan, reading masses, intensities, retention
 * time, scan number and precursor m/z by key at construction.
 */
using System;
using System.Collections.Generic;
using Pritelio.RawDataReader.Interfaces;

namespace WcfRawDataReaderClient
{
    internal class ProcessedMsmsScan : IProcessedMsmsScan
    {
        /// <summary>
        /// The arrays here are read as double, not float as in ProcessedMsScan, and the precursor
        /// m/z is read from the key "precursor".
        /// </summary>
        public ProcessedMsmsScan(IDictionary<string, object> data)
        {
            Masses = data.Get<double[]>("masses");
            Intensities = data.Get<double[]>("intensities");
            RetentionTime = data.Get<TimeSpan>("retentionTime");
            ScanNumber = data.Get<int>("scanNumber");
            PrecursorMz = data.Get<double>("precursor");
        }

        public double[] Masses { get; private set; }

        public double[] Intensities { get; private set; }

        public TimeSpan RetentionTime { get; private set; }

        public int ScanNumber { get; private set; }

        public double PrecursorMz { get; private set; }
    }
}
