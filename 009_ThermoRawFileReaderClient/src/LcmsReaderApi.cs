/*
 * Publishes the shared Thermo .raw reader as an LC-MS import method through MEF export metadata;
 * every behaviour comes from SharedReader.
 */
using System.ComponentModel.Composition;
using WcfRawDataReaderClient;

namespace ThermoRawFileReaderClient
{
    [Export("Pritelio.Evteza.Lcms.MsDataImportCreateJobMethod2")]
    [ExportMetadata("Name", @"Thermo (.raw)")]
    [ExportMetadata("OverrideBuiltInMethod", @"6549A427-75A6-4136-88B8-3FD08C6D2CCA")]
    [ExportMetadata("MethodIdentifier", @"C7F2BE70-AC00-4C3E-B4EE-C62065B2AC7E")]
    public class LcmsReaderApi : SharedReader, ILcmsDataReader
    {
    }
}
