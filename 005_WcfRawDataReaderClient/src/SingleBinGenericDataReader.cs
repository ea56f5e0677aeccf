/*
 * Adapts a single-bin sample reader type to IGenericDataReader. CreateReader wraps the inner
 * reader's handle in an ApplicationSideDictionaryScanReader. ReadNextScan, GetConversionDetails
 * and the two post-processing methods cast that handle back and delegate to it. Any other
 * IDisposable passed to them makes the cast throw InvalidCastException. Streams and OpenFiles call
 * the inner reader directly.
 */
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
        /// <summary>
        /// Created through the new() constraint when this adapter is constructed. It then serves
        /// every call, including readers opened on different files.
        /// </summary>
        private readonly ISingleBinRawSampleReader2 singleBinReader = new TSingleBinReader();

        public IDisposable CreateReader(string fileName, byte[] parameters)
        {
            return new ApplicationSideDictionaryScanReader(singleBinReader.CreateReader(fileName, parameters));
        }

        public IEnumerable<Stream> Streams(string fileName, byte[] parameters)
        {
            return singleBinReader.Streams(fileName, parameters);
        }

        public IDictionary<string, object> ReadNextScan(IDisposable reader)
        {
            return ((ApplicationSideDictionaryScanReader)reader).TryReadNext();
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
            // ChooseSamples receives the default values of ImportingProduct and Polarity rather
            // than caller-chosen ones.
            var sampleSelected = this.singleBinReader
                .ChooseSamples(parent, default(ImportingProduct), default(Polarity));

            // ToList runs the projection immediately. Each chosen sample becomes a dictionary
            // once, before the method returns, rather than on every enumeration.
            return sampleSelected.Select(
                    f => ImportExportHelper.ImportedFile(f.FileName, f.FileNameTag, f.Parameters, f.Name))
                .ToList();
        }
    }
}
