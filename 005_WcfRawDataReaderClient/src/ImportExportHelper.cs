using System.Collections.Generic;
using System.IO;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Builds and changes the dictionaries that readers hand to the application.
    /// </summary>
    public static class ImportExportHelper
    {
        public static IDictionary<string, object> ImportedFile(string fileName, string fileNameTag, byte[] parameters)
        {
            return ImportedFile(fileName, fileNameTag, parameters, Path.GetFileNameWithoutExtension(fileName));
        }

        /// <summary>
        /// The tag tells readers of one format apart, such as ".FT" for the FT-ICR readers.
        /// </summary>
        public static IDictionary<string, object> ImportedFile(string fileName, string fileNameTag, byte[] parameters, string name)
        {
            return new Dictionary<string, object>
            {
                { "fileName", fileName },
                { "fileNameTag", fileNameTag },
                { "parameters", parameters },
                { "name", name }
            };
        }

        /// <summary>
        /// Sets the scan's filter strength multiplier; a null scan, after the last one, is left
        /// alone.
        /// </summary>
        public static void SetFilterStrengthMultiplier(IDictionary<string, object> data, double value)
        {
            if (data != null)
            {
                data["filterStrengthMultiplier"] = (double?)value;
            }
        }
    }
}
