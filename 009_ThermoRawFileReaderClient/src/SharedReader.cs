/*
 * Implements the generic data-reader contract for Thermo .raw files by handing the reading to a
 * separate service executable. The static constructor picks the 32-bit or 64-bit service once per
 * process. CreateReader builds that executable's path beside this assembly and returns a scan
 * reader, which the caller must pass back into ReadNextScan and GetConversionDetails. OpenFiles
 * and ChooseSamples tag each chosen path with the data-type indicator given by the subclass.
 * Streams opens the raw file read-only and turns common file errors into
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using WcfRawDataReaderClient;

namespace ThermoRawFileReaderClient
{
    public class SharedReader : IGenericDataReader
    {
        const string serviceExecutable32 = @"ThermoRawFileReaderService.exe";
        const string serviceExecutable64 = @"ThermoRawFileReaderService64.exe";
        static readonly string serviceExecutable;
        /// <summary>
        /// Static and settable, so changing it redirects every later CreateReader call on every
        /// instance.
        /// </summary>
        static string serviceFolder;

        /// <summary>
        /// Handed to ImportedFile for each file; it is empty for the plain readers and ".FT" for
        /// the FT-ICR subclasses.
        /// </summary>
        readonly string importedDataTypeIndicatorTag;

        static SharedReader()
        {
            serviceFolder = @"ThermoRawFileReader";
            if (Environment.Is64BitProcess)
            {
                // No point using the Is64BitOS property here as false probably also means there is no 64bit.NET installed 
                var subkey = (string)Registry.GetValue(@"HKEY_CLASSES_ROOT\CLSID\{1D23188D-53FE-4C25-B032-DC70ACDBDC02}", string.Empty, null);
                // GetValue gives null when the key is missing, so a missing key and an empty
                // default value both select the 32-bit executable.
                if (!string.IsNullOrEmpty(subkey))
                    serviceExecutable = serviceExecutable64;
                else
                    serviceExecutable = serviceExecutable32;
            }
            else
                serviceExecutable = serviceExecutable32;
        }

        protected SharedReader()
            : this(string.Empty)
        {
        }

        protected SharedReader(string dataTypeIndicatorTag)
        {
            importedDataTypeIndicatorTag = dataTypeIndicatorTag;
        }

        public static string ServiceFolder
        {
            get { return serviceFolder; }
            set { serviceFolder = value; }
        }

        public static string ServiceExecutable
        {
            get { return serviceExecutable; }
        }

        public IEnumerable<IDictionary<string, object>> OpenFiles(IWin32Window parent)
        {
            using (var d = new OpenFileDialog())
            {
                d.Title = @"Select files";
                d.Multiselect = true;
                d.SupportMultiDottedExtensions = true;
                d.Filter = @"Thermo files (*.RAW) |*.raw";
                // Cancel yields an empty sequence; on OK each path is wrapped lazily with the tag
                // and empty parameters.
                if (d.ShowDialog(parent) == DialogResult.OK)
                    return d.FileNames.Select(f => ImportExportHelper.ImportedFile(f, importedDataTypeIndicatorTag, new byte[0]));
                return Enumerable.Empty<IDictionary<string, object>>();
            }
        }

        public IEnumerable<IDictionary<string, object>> ChooseSamples(IEnumerable<string> paths)
        {
            return paths.Select(f => ImportExportHelper.ImportedFile(f, importedDataTypeIndicatorTag, new byte[0]));
        }

        public IDisposable CreateReader(string fileName, Byte[] parameters)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var path = Path.GetDirectoryName(assembly.Location);
            // With the defaults this is the assembly folder, then ThermoRawFileReader, then
            // ThermoRawFileReaderService.exe or ThermoRawFileReaderService64.exe.
            var serviceExe = new FileInfo(Path.Combine(path, Path.Combine(ServiceFolder, ServiceExecutable)));
            // The caller disposes the returned reader; ReadNextScan and GetConversionDetails cast
            // back to this type, so any other IDisposable throws InvalidCastException.
            return new ApplicationSideDictionaryScanReader(fileName, parameters, serviceExe);
        }

        public IEnumerable<Stream> Streams(string fileName, byte[] parameters)
        {
            try
            {
                // FileShare.Read lets other readers open the file at the same time but blocks
                // writers while this stream is open.
                return new[] {new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)};
            }
            catch (ArgumentException e)
            {
                throw new InvalidOperationException(@"Invalid file name", e);
            }
            catch (NotSupportedException e)
            {
                throw new InvalidOperationException(@"Invalid file name", e);
            }
            catch (SecurityException e)
            {
                throw new InvalidOperationException(@"Cannot access file", e);
            }
            catch (PathTooLongException e)
            {
                // PathTooLongException and DirectoryNotFoundException derive from IOException, so
                // they must come before its handler to keep their own messages.
                throw new InvalidOperationException(@"Path is too long", e);
            }
            catch (DirectoryNotFoundException e)
            {
                throw new InvalidOperationException(@"File does not exist", e);
            }
            catch (IOException e)
            {
                // Other IOExceptions, such as a missing file, keep the framework message, except
                // that last Win32 error 32 gets the file-in-use text below.
                var msg = e.Message;
                if (Marshal.GetLastWin32Error() == 32)
                    msg = @"Could not access this file because it is being used by another application. Close this application before trying to re-import the file.";
                throw new InvalidOperationException(msg, e);
            }
        }

        public virtual IDictionary<string, object> ReadNextScan(IDisposable reader)
        {
            var dictionaryReader = (ApplicationSideDictionaryScanReader)reader;
            return dictionaryReader.TryReadNext();
        }

        public XElement GetConversionDetails(IDisposable reader)
        {
            var dictionaryReader = (ApplicationSideDictionaryScanReader)reader;
            return dictionaryReader.GetConversionDetails();
        }

        /// <summary>
        /// No post-processing is done for Thermo data; both hooks return the dictionary unchanged.
        /// </summary>
        public IDictionary<string, object> PostProcessMSMethods(IDisposable reader, IDictionary<string, object> data)
        {
            return data;
        }

        public IDictionary<string, object> PostProcessMsmsMethods(IDisposable reader, IDictionary<string, object> data)
        {
            return data;
        }
    }
}
