/*
 * Gives the application scans as dictionaries of named values, taken from one of two sources: a
 * local scan reader or the client of a reader service process. The constructor chosen decides
 * which of the two fields is set, and every method branches on that. Post-processing returns a
 * copy of the scan dictionary with the processed values put in. Dispose releases whichever source
 * is in use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Pritelio.RawDataReader.Interfaces;
using pritelio.wcfrawdatareaderservice;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Hands scans to the application as dictionaries, read either through a plug-in's scan reader
    /// or through the reader service that RemoteServer starts.
    /// </summary>
    public class ApplicationSideDictionaryScanReader : IApplicationSideDictionaryScanReader
    {
        /// <summary>
        /// Set only by the first constructor; when it is null, client is set instead.
        /// </summary>
        private readonly IScanReader<ISingleBinExportedScan> scanReader;
        /// <summary>
        /// Set only by the second constructor; when it is set, scanReader is null.
        /// </summary>
        private readonly RemoteSideReaderClient client;

        public ApplicationSideDictionaryScanReader(IScanReader<ISingleBinExportedScan> scanReader)
        {
            this.scanReader = scanReader;
        }

        /// <summary>
        /// Starts the service and opens the file in it.
        /// </summary>
        public ApplicationSideDictionaryScanReader(string fileName, byte[] parameters, FileInfo serviceExe)
        {
            client = RemoteServer.Start(fileName, parameters, serviceExe.FullName, string.Empty);
            // A null result from RemoteServer.Start means the service did not start; it becomes an
            // exception, so client is never null after this constructor.
            if (client == null)
            {
                throw new RemoteServerFaileToStartException(string.Format("The reader service {0} did not start.", serviceExe.FullName));
            }
        }

        /// <summary>
        /// One dictionary per scan, or null after the last one.
        /// </summary>
        public IDictionary<string, object> TryReadNext()
        {
            if (scanReader != null)
            {
                var scan = scanReader.TryReadNext();
                // The local reader's own filter strength multiplier is passed on; the remote path
                // has none.
                return scan == null ? null : ToDictionary(scan.Masses, scan.Intensities, scan.Saturated, scan.ScanDescription, scan.FilterStrengthMultiplier);
            }
            // MoveNext must come before Current; false means there are no more scans.
            if (!client.MoveNext())
            {
                return null;
            }
            var remoteScan = client.Current();
            var description = remoteScan.RemoteScanDescription;
            // The service sends one array per bin; they are joined in order, so {{100, 200},
            // {300}} becomes {100, 200, 300}.
            var masses = remoteScan.Masses.SelectMany(bin => bin).ToArray();
            // The service sends no saturation flags, so all are false, one per mass. The energy
            // level is always Low, and the filter strength multiplier is null.
            return ToDictionary(masses, remoteScan.Intensities.SelectMany(bin => bin).ToArray(), new bool[masses.Length],
                new ScanDescription(description.RetentionTime, description.ScanNumber, description.PercentComplete, description.PrecursorMz,
                    description.IndicatedDataType, description.IonizationPolarity, EnergyLevel.Low), null);
        }

        /// <summary>
        /// These keys are what callers look up; precursor holds PrecursorMz, which is NaN for a
        /// full scan.
        /// </summary>
        private static IDictionary<string, object> ToDictionary(float[] masses, float[] intensities, bool[] saturated, IScanDescription description, double? filterStrengthMultiplier)
        {
            return new Dictionary<string, object>
            {
                { "masses", masses },
                { "intensities", intensities },
                { "saturated", saturated },
                { "retentionTime", description.RetentionTime },
                { "scanNumber", description.ScanNumber },
                { "percentComplete", description.PercentComplete },
                { "precursor", description.PrecursorMz },
                { "indicatedDataType", description.IndicatedDataType },
                { "ionizationPolarity", description.IonizationPolarity },
                { "energyLevel", description.EnergyLevel },
                { "transportRf", description.TransportRf },
                { "filterStrengthMultiplier", filterStrengthMultiplier }
            };
        }

        /// <summary>
        /// The data's own entries, with the post-processed values in place of the MS scan's.
        /// </summary>
        public IDictionary<string, object> PostProcessMs(IDictionary<string, object> data)
        {
            // ProcessedMsScan reads its arrays and retention time from the dictionary.
            var scan = new ProcessedMsScan(data);
            if (scanReader != null)
            {
                var processed = scanReader.PostProcessMs(scan);
                return WithMsValues(data, processed.Masses, processed.Intensities, processed.Saturated, processed.LowerAreas, processed.HigherAreas, processed.RetentionTime);
            }
            var remote = client.PostProcessMS(scan.Masses, scan.Intensities, scan.Saturated, scan.LowerAreas, scan.HigherAreas, scan.RetentionTime);
            return WithMsValues(data, remote.Masses, remote.Intensities, remote.Saturated, remote.LowerAreas, remote.HigherAreas, remote.RetentionTime);
        }

        private static IDictionary<string, object> WithMsValues(IDictionary<string, object> data, float[] masses, float[] intensities, bool[] saturated, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime)
        {
            // Copies data, so the caller's dictionary is left unchanged. lowAreas and highAreas
            // are added if absent, and the other keys are overwritten.
            return new Dictionary<string, object>(data)
            {
                ["masses"] = masses,
                ["intensities"] = intensities,
                ["saturated"] = saturated,
                ["lowAreas"] = lowerAreas,
                ["highAreas"] = higherAreas,
                ["retentionTime"] = retentionTime
            };
        }

        /// <summary>
        /// The data's own entries, with the post-processed values in place of the MS/MS scan's.
        /// </summary>
        public IDictionary<string, object> PostProcessMsms(IDictionary<string, object> data)
        {
            // Same pattern as PostProcessMs, using the double arrays, scan number and precursor of
            // an MS/MS scan.
            var scan = new ProcessedMsmsScan(data);
            if (scanReader != null)
            {
                var processed = scanReader.PostProcessMsms(scan);
                return WithMsmsValues(data, processed.Masses, processed.Intensities, processed.RetentionTime, processed.ScanNumber, processed.PrecursorMz);
            }
            var remote = client.PostProcessMsms(scan.Masses, scan.Intensities, scan.RetentionTime, scan.ScanNumber, scan.PrecursorMz);
            return WithMsmsValues(data, remote.Masses, remote.Intensities, remote.RetentionTime, remote.ScanNumber, remote.PrecursorMz);
        }

        private static IDictionary<string, object> WithMsmsValues(IDictionary<string, object> data, double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMz)
        {
            return new Dictionary<string, object>(data)
            {
                ["masses"] = masses,
                ["intensities"] = intensities,
                ["retentionTime"] = retentionTime,
                ["scanNumber"] = scanNumber,
                ["precursor"] = precursorMz
            };
        }

        public XElement GetConversionDetails()
        {
            // The service sends the details as XML text, which is parsed here; the local reader
            // returns an element directly.
            return scanReader != null ? scanReader.GetConversionDetails() : XElement.Parse(client.GetConversionDetails());
        }

        public void Dispose()
        {
            // Disposes the local reader or closes the service client, never both.
            if (scanReader != null)
            {
                scanReader.Dispose();
            }
            else
            {
                client.Close();
            }
        }
    }
}
