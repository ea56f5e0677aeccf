namespace WcfRawDataReaderClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Pritelio.RawDataReader.Interfaces;
    using System.IO;

    public class SingleBinGenericDataReader<TSingleBinReader> : IGenericDataReader
        where TSingleBinReader : ISingleBinRawSampleReader2, new()
    {
        private readonly ISingleBinRawSampleReader2 singleBinReader = (ISingleBinRawSampleReader2)new TSingleBinReader();

        public IDisposable CreateReader(string fileName, byte[] parameters)
        {
            IDisposable reader = new ApplicationSideDictionaryScanReader(singleBinReader.CreateReader(fileName, parameters));
            return reader;
        }

        public IEnumerable<Stream> Streams(string fileName, byte[] parameters)
        {
            return singleBinReader.Streams(fileName, parameters);
        }

        public IDictionary<string, object> ReadNextScan(IDisposable reader)
        {
            var nextScanInAppForm = ((ApplicationSideDictionaryScanReader)reader).TryReadNext();
            return nextScanInAppForm;
        }

        public XElement GetConversionDetails(IDisposable reader)
        {
            return ((ApplicationSideDictionaryScanReader)reader).GetConversionDetails();
        }

        public IDictionary<string, object> PostProcessMSMethods(IDisposable reader, IDictionary<string, object> data)
        {
            return ((ApplicationSideDictionaryScanReader)reader).PostProcessMs(data);
        }

        public IDictionary<string, object> PostProcessMsmsMethods(IDisposable reader, IDictionary<string, object> data)
        {
            return ((ApplicationSideDictionaryScanReader)reader).PostProcessMsms(data);
        }

        public IEnumerable<IDictionary<string, object>> OpenFiles(IWin32Window parent)
        {
            var sampleSelected = this.singleBinReader
                .ChooseSamples(parent, default(ImportingProduct), default(Polarity));

            return sampleSelected.Select(
                    f => ImportExportHelper.ImportedFile(f.FileName, f.FileNameTag, f.Parameters, f.Name))
                .ToList();
        }
    }
}
