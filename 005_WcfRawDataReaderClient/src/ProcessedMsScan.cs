/*
 * Adapts a scan dictionary into IProcessedMsScan by reading typed values by key in the
 * constructor; the bin arrays are created here rather than read from the data.
 */
using System;
using System.Collections.Generic;
using Pritelio.RawDataReader.Interfaces;

namespace WcfRawDataReaderClient
{
    internal class ProcessedMsScan : IProcessedMsScan
    {
        /// <summary>
        /// Masses.Length sizes the bin array, so the "masses" entry must be present and non-null,
        /// or construction fails.
        /// </summary>
        public ProcessedMsScan(IDictionary<string, object> data)
        {
            Masses = data.Get<float[]>("masses");
            Intensities = data.Get<float[]>("intensities");
            Saturated = data.Get<bool[]>("saturated");
            LowerAreas = data.Get<float[]>("lowAreas");
            HigherAreas = data.Get<float[]>("highAreas");
            RetentionTime = data.Get<TimeSpan>("retentionTime");
            binValues = new short[Masses.Length];

        }

        public float[] Masses { get; private set; }

        public float[] Intensities { get; private set; }

        public bool[] Saturated { get; private set; }

        public float[] LowerAreas { get; private set; }

        public float[] HigherAreas { get; private set; }

        /// <summary>
        /// One zero-filled array with one entry per mass. All three bin properties return this same
        /// array, so a write through one of them shows in the other two.
        /// </summary>
        private readonly short[] binValues;

        public short[] LowestBin
        {
            get { return binValues; }
        }

        public short[] HighestBin
        {
            get { return binValues; }
        }

        public short[] MostIntenseBin
        {
            get { return binValues; }
        }

        public TimeSpan RetentionTime { get; private set; }
    }
}
