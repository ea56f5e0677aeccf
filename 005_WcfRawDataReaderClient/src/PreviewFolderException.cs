/*
 * Wraps a failure to preview a folder and keeps the folder name, so ImportWizard can report which
 * run failed.
 */
using System;
using System.Globalization;

namespace WcfRawDataReaderClient
{
    public class PreviewFolderException : Exception
    {
        private readonly string fileName;

        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// The message is formatted with the current culture, and the underlying error is kept as
        /// InnerException.
        /// </summary>
        public PreviewFolderException(string fileName, Exception inner) : base(string.Format(CultureInfo.CurrentCulture, "Failed to preview folder {0}", fileName), inner)
        {
            this.fileName = fileName;
        }
    }
}
