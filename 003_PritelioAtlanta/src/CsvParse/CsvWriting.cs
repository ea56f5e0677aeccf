/*
 * Writes one CSV record per call. Each entry is formatted with the given culture, wrapped in
 * double quotes and joined with that culture's list separator, and the writer's own line
 * terminator ends the record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Pritelio.Atlanta.CsvParse
{
    public static class CsvWriting
    {
        public static void WriteLine(
            CultureInfo cultureInfo, 
            TextWriter writer, 
            IEnumerable<object> entries)
        {            
            // The separator depends on the culture passed in. For example, en-US gives a comma,
            // and many other cultures give a semicolon, so the reader must use the same culture.
            writer.WriteLine(
                string.Join(
                    cultureInfo.TextInfo.ListSeparator, 
                    entries.Select(e => FormatEntry(cultureInfo, e))));
        }

        private static string FormatEntry(
            IFormatProvider cultureInfo, 
            object entry)
        {
            // A NaN double is turned into an empty string, and string.Format turns a null entry
            // into one too. Both leave a bare, unquoted empty field between two separators.
            if (entry is double && double.IsNaN((double) entry))
            {
                entry = string.Empty;
            }
            return Escape(string.Format(cultureInfo, "{0}", entry));
        }

        private static string Escape(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // Embedded quotes are doubled before the value is wrapped, so He said "hi" becomes "He
            // said ""hi""". Because every non-empty field is quoted, separators and line breaks
            // inside a value stay part of that field.
            value = value.Replace("\"", "\"\"");

            var sb = new StringBuilder("\"");
            sb.Append(value);
            sb.Append("\""); 

            return sb.ToString();
        }
    }
}
