/*
 * Registers a metabolomics import method for Thermo FT-ICR files. Like the LC-MS FT-ICR reader, it
 * tags files with ".FT" and sets each scan's filter strength multiplier to 0 after SharedReader
 * reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WcfRawDataReaderClient;

namespace ThermoRawFileReaderClient
{
    [Export("Pritelio.Evteza.Metabolomics.MsDataImportCreateJobMethod2")]
    [ExportMetadata("Name", @"Thermo FT-ICR (.raw)")]
    [ExportMetadata("MethodIdentifier", @"7026E2B3-EDB3-450B-8C6A-13C5CBD1D729")]
    public class ThermoFtIcrMetabolomicsReaderApi : SharedReader, ILcmsDataReader
    {
        public ThermoFtIcrMetabolomicsReaderApi()
            : base(@".FT")
        {
        }

        public override IDictionary<string, object> ReadNextScan(IDisposable reader)
        {
            var data = base.ReadNextScan(reader);
            ImportExportHelper.SetFilterStrengthMultiplier(data, 0);
            return data;
        }
    }
}
