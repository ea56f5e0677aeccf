/*
 * Publishes the shared Thermo .raw reader as a metabolomics import method through MEF export
 * metadata; all behaviour comes from SharedReader.
 */
using System.ComponentModel.Composition;
using WcfRawDataReaderClient;

namespace ThermoRawFileReaderClient
{
    [Export("Pritelio.Evteza.Metabolomics.MsDataImportCreateJobMethod2")]
    [ExportMetadata("Name", @"Thermo (.raw)")]
    [ExportMetadata("MethodIdentifier", @"7FAB0F1A-3AF1-443B-AA87-82DBD0879B36")]
    public class MetabolomicsReaderApi : SharedReader, IMetabolomicsDataReader
    {
    }
}
