using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Pritelio.Atlanta.CsvParse
{
    /// <summary>
    /// Reads delimited records from a text reader, one record per call to ReadNextRecord. Fields
    /// may be quoted, with a doubled quote standing for one quote, and a quoted field may span
    /// lines; empty lines are skipped. A record that cannot be parsed, or whose field count differs from the first record,
    /// is skipped under ParseErrorAction.AdvanceToNextLine and throws otherwise.
    /// </summary>
    public sealed class CsvReader : IDisposable
    {
        private const char Quote = '"';

        private readonly TextReader reader;
        private readonly bool hasHeaders;
        private readonly char delimiter;

        private string[] headers;
        private bool headersRead;
        private string[] fields;
        private int fieldCount = -1;
        private long lineNumber;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            this.reader = reader;
            this.hasHeaders = hasHeaders;
            this.delimiter = delimiter;
            DefaultParseErrorAction = ParseErrorAction.ThrowException;
        }

        public ParseErrorAction DefaultParseErrorAction { get; set; }

        /// <summary>
        /// The field of the current record; ReadNextRecord must have returned true.
        /// </summary>
        public string this[int field]
        {
            get
            {
                if (fields == null)
                {
                    throw new InvalidOperationException("There is no current record.");
                }
                return fields[field];
            }
        }

        /// <summary>
        /// The index of the named header column, or -1 when there is no such column.
        /// </summary>
        public int GetFieldIndex(string header)
        {
            EnsureHeaders();
            return headers == null ? -1 : Array.IndexOf(headers, header);
        }

        public bool ReadNextRecord()
        {
            EnsureHeaders();
            fields = ReadRecord();
            return fields != null;
        }

        public void Dispose()
        {
            reader.Dispose();
        }

        private void EnsureHeaders()
        {
            if (hasHeaders && !headersRead)
            {
                headersRead = true;
                headers = ReadRecord();
            }
        }

        private string[] ReadRecord()
        {
            while (true)
            {
                var line = reader.ReadLine();
                if (line == null)
                {
                    return null;
                }
                lineNumber++;
                if (line.Length == 0)
                {
                    continue;
                }
                var record = ParseRecord(line);
                if (record != null && (fieldCount < 0 || record.Length == fieldCount))
                {
                    fieldCount = record.Length;
                    return record;
                }
                if (DefaultParseErrorAction != ParseErrorAction.AdvanceToNextLine)
                {
                    throw new InvalidDataException(string.Format(
                        "The CSV record ending on line {0} is malformed.", lineNumber));
                }
            }
        }

        /// <summary>
        /// Null when the record is malformed: text after a closing quote, or a quote left open at
        /// the end of the input.
        /// </summary>
        private string[] ParseRecord(string line)
        {
            var result = new List<string>();
            var field = new StringBuilder();
            int position = 0;
            while (true)
            {
                if (position < line.Length && line[position] == Quote)
                {
                    position++;
                    while (true)
                    {
                        if (position >= line.Length)
                        {
                            var next = reader.ReadLine();
                            if (next == null)
                            {
                                return null;
                            }
                            lineNumber++;
                            field.Append(Environment.NewLine);
                            line = next;
                            position = 0;
                        }
                        else if (line[position] != Quote)
                        {
                            field.Append(line[position++]);
                        }
                        else if (position + 1 < line.Length && line[position + 1] == Quote)
                        {
                            field.Append(Quote);
                            position += 2;
                        }
                        else
                        {
                            position++;
                            break;
                        }
                    }
                    if (position < line.Length && line[position] != delimiter)
                    {
                        return null;
                    }
                }
                else
                {
                    while (position < line.Length && line[position] != delimiter)
                    {
                        field.Append(line[position++]);
                    }
                }
                result.Add(field.ToString());
                field.Clear();
                if (position >= line.Length)
                {
                    return result.ToArray();
                }
                position++;
            }
        }
    }
}
