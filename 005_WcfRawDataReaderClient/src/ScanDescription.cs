/*
 * Carries the descriptive values of one scan. The constructor fixes every value except
 * PercentComplete and PrecursorMz, whose public setters let callers change them after creation.
 */
using System;
using Pritelio.RawDataReader.Interfaces;

namespace WcfRawDataReaderClient
{
    public class ScanDescription : IScanDescription
    {
        /// <summary>
        /// transportRf defaults to -1 when the caller omits it. Every argument is stored as given,
        /// with no range checks, so a negative scan number or a percentage above 100 passes through
        /// unchanged.
        /// </summary>
        public ScanDescription(TimeSpan retentionTime, int scanNumber, int percentComplete, double precursorMz, ProfiledOrCentroided indicatedDataType, Polarity ionizationPolarity, EnergyLevel energyLevel, short transportRf = -1)
        {
            RetentionTime = retentionTime;
            ScanNumber = scanNumber;
            PercentComplete = percentComplete;
            PrecursorMz = precursorMz;
            IndicatedDataType = indicatedDataType;
            IonizationPolarity = ionizationPolarity;
            TransportRf = transportRf;
            EnergyLevel = energyLevel;
        }

        public TimeSpan RetentionTime { get; private set; }
        public int ScanNumber { get; private set; }
        public int PercentComplete { get; set; }
        public double PrecursorMz { get; set; }
        public ProfiledOrCentroided IndicatedDataType { get; private set; }
        public Polarity IonizationPolarity { get; private set; }
        public short TransportRf { get; private set; }
        public EnergyLevel EnergyLevel { get; private set; }
    }
}
