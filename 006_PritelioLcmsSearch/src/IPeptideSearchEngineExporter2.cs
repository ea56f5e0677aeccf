/*
 * Describes a file exporter: display strings and a file filter, a usage tracking key and
 * attributes, whether appending is allowed, and which item type it writes. Output goes through
 * ExportHeader and ExportBody on a StreamWriter the caller supplies. The body's items and progress
 * object are typed dynamic, so their members resolve only at run time.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml.Linq;

namespace Pritelio.Lcms.Search
{
    public interface IPeptideSearchEngineExporter2
    {
        string Title { get; }

        string DefaultExtension { get; }

        string Filter { get; }

        string ProgressText { get; }

        string ExperienceTrackingKey { get; }

        IEnumerable<XAttribute> ExperienceTrackingAttributes { get; }

        bool AllowAppend { get; }

        ExportedItemType ItemType { get; }

        Window CreateParametersDialog();

        CultureInfo GetNewFileCulture();

        /// <summary>
        /// Takes an existing file path, while GetNewFileCulture needs none.
        /// </summary>
        CultureInfo GetCultureFrom(string file);

        void ExportHeader(StreamWriter writer);

        void ExportBody(IEnumerable<dynamic> toExport, StreamWriter writer, dynamic progress);
    }
}
