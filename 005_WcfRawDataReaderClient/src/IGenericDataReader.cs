using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Plug-in contract for reading raw data; the IDisposable returned by CreateReader is the
    /// handle passed back to every other method.
    /// </summary>
    public interface IGenericDataReader
    {
        /// <summary>
        /// Shows an open file dialog and returns opened files as an IEnumerable&lt;IDictionary&lt;string, object&gt;&gt;
        /// </summary>
        /// <param name="parent">Form to use as the parent for the file open dialog</param>
        /// <returns>Files as IEnumerable&lt;IDictionary&lt;string, object&gt;&gt;</returns>
        IEnumerable<IDictionary<string, object>> OpenFiles(IWin32Window parent);

        /// <summary>
        /// Creates a reader for the file given by the provided data.
        /// </summary>
        /// <remarks>
        /// Returned reader must be disposed when it's finished with. The returned object's type must be known to the paired IGenericDataWriter
        /// </remarks>
        /// <returns>A disposable reader for the file</returns>
        IDisposable CreateReader(string fileName, byte[] parameters);

        /// <summary>
        /// Returns streams which can be parsed to a different (more portable) storage format
        /// </summary>
        /// <remarks>
        /// For Waters-type .raw directories this might return IEnumerable of streams for the _FUNC, _INDEX and _extern.inf files
        /// </remarks>
        /// <param name="fileName">Path/URI of file to stream</param>
        /// <param name="parameters">Preview parameters</param>
        /// <returns>An <see cref="IEnumerable{T}"/> of streams containing raw data</returns>
        IEnumerable<Stream> Streams(string fileName, byte[] parameters);

        /// <summary>
        /// Reads the next scan from the reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>A dictionary of generic values representing a data point. IEnumerable return types SHOULD be
        /// IEnumerable&lt;float&gt; and ideally exactly float[] so they can be readily serialized</returns>
        IDictionary<string, object> ReadNextScan(IDisposable reader);
        
        /// <summary>
        /// Performs any PostProcessMassSpectrum data transformation required
        /// </summary>
        /// <param name="reader">A reader that will be able to interpet this scan</param>
        /// <param name="data">The data point to transform. Recommended to be a reference to the object returned from ReadNextScan</param>
        /// <returns>The post-processed dictionary that was provided by the reader class</returns>
        IDictionary<string, object> PostProcessMSMethods(IDisposable reader, IDictionary<string, object> data);

        /// <summary>
        /// Performs any PostProcessTandemMassSpectrum data transformation required
        /// </summary>
        /// <param name="reader">A reader that will be able to interpet this scan/></param>
        /// <param name="data">The data point to transform. Recommended to be a reference to the object returned from ReadNextScan</param>
        /// <returns>The post-processed dictionary that was provided by the reader class</returns>
        IDictionary<string, object> PostProcessMsmsMethods(IDisposable reader, IDictionary<string, object> data);

        /// <summary>
        /// Returns a blob of XML that describes the conversions done by this converter
        /// </summary>
        /// <param name="reader">A reader that was CreateReader'd and MoveNext'd for which we should generate cd xml blob</param>
        /// <returns>XElement describing the conversion details or null</returns>
        XElement GetConversionDetails(IDisposable reader);
    }
}
