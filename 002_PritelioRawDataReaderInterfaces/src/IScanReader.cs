using System;
using System.Xml.Linq;


namespace Pritelio.RawDataReader.Interfaces
{
    public interface IScanReader<out TScanType> : IDisposable
    {
        /// <summary>
        /// Tells the caller whether this reader's format supports background processing.
        /// </summary>
        bool IsRawDataFormatBackgroundProcessable { get; }
        IProcessedMsScan PostProcessMs(IProcessedMsScan scan);
        IProcessedMsmsScan PostProcessMsms(IProcessedMsmsScan scan);

        /// <summary>
        /// Gets an element describing the conversion details.
        /// </summary>        
        XElement GetConversionDetails();

        /// <summary>
        /// Reads the next scan, or the default value if there are no more.
        /// </summary>
        /// <returns>the scan if read</returns>       
        TScanType TryReadNext();
    }
}
