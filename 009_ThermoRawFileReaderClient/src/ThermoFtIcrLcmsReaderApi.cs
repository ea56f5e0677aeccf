/*
 * Registers an LC-MS import method for Thermo FT-ICR files. It tags imported files with ".FT" and
 * sets the filter strength multiplier to 0 on every scan read, otherwise reusing SharedReader.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WcfRawDataReaderClient;

namespace ThermoRawFileReaderClient
{
    [Export("Pritelio.Evteza.Lcms.MsDataImportCreateJobMethod2")]
    [ExportMetadata("Name", @"Thermo FT-ICR (.raw)")]
    [ExportMetadata("MethodIdentifier", @"E48A7D69-9F7F-4B62-B1D7-92413576CF7A")]
    public class ThermoFtIcrLcmsReaderApi : SharedReader, ILcmsDataReader
    {
        public ThermoFtIcrLcmsReaderApi() : base(@".FT"){}

        public override IDictionary<string, object> ReadNextScan(IDisposable reader)
        {
            var data = base.ReadNextScan(reader);
            ImportExportHelper.SetFilterStrengthMultiplier(data, 0);
            return data;
        }
    }
}
