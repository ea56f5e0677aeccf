/*
 * Tests CSV format sniffing, reading and writing. The sniffer is told which columns should be
 * numeric and which hold other text, and it infers the list separator and the decimal mark from
 * the header and the sample rows. The reader is run with AdvanceToNextLine, so malformed records
 * are skipped and no exception is thrown.
 */
using System;
using System.Globalization;
using System.IO;
using Pritelio.Atlanta.CsvParse;
using Xunit;

namespace Tests
{
    public class AtlantaCsvTests
    {
        private static readonly string[] Numeric = { "Mass", "Intensity" };
        private static readonly string[] Other = { "Name" };

        [Fact]
        public void SniffsSemicolonsWithDecimalCommas()
        {
            var culture = CsvFormatSniffer.SniffCultureFromFile(
                new StringReader("Name;Mass;Intensity\n\"a\";12,5;100\n"), Numeric, Other);
            Assert.Equal(";", culture.TextInfo.ListSeparator);
            Assert.Equal(",", culture.NumberFormat.NumberDecimalSeparator);
        }

        [Fact]
        public void SniffsCommasWithDecimalDots()
        {
            var culture = CsvFormatSniffer.SniffCultureFromFile(
                new StringReader("Name,Mass,Intensity\nb,100,7\n\"c, d\",12.5,3\n"), Numeric, Other);
            Assert.Equal(",", culture.TextInfo.ListSeparator);
            Assert.Equal(".", culture.NumberFormat.NumberDecimalSeparator);
        }

        [Fact]
        public void HeaderWithoutExpectedColumnsFallsBackAndEmptyFileThrows()
        {
            Assert.Equal(CultureInfo.CurrentCulture.TextInfo.ListSeparator,
                CsvFormatSniffer.SniffListSeparatorFromHeader("x;\"y\"z", "Mass"));
            Assert.Throws<IOException>(() => CsvFormatSniffer.SniffCultureFromFile(new StringReader(""), Numeric, Other));
        }

        [Fact]
        public void ReaderParsesQuotedFieldsAndSkipsOrThrowsOnMalformedRecords()
        {
            // In order: doubled quotes become one quote, a quoted line break is read as
            // Environment.NewLine, and the blank line is skipped. In bad"tail" the quotes sit
            // inside an unquoted field and stay as they are. "open"x has text after the closing
            // quote, and "only one" has one field against two headers; both are skipped, so the
            // next record is last.
            var text = "A,B\n\"x \"\"q\"\", y\",\"two\nlines\"\n\nbad\"tail\",1\n\"open\"x,2\nonly one\nlast,3\n";
            using (var reader = new CsvReader(new StringReader(text), true, ','))
            {
                reader.DefaultParseErrorAction = ParseErrorAction.AdvanceToNextLine;
                Assert.Equal(1, reader.GetFieldIndex("B"));
                Assert.Equal(-1, reader.GetFieldIndex("C"));
                Assert.True(reader.ReadNextRecord());
                Assert.Equal("x \"q\", y", reader[0]);
                Assert.Equal("two" + Environment.NewLine + "lines", reader[1]);
                Assert.True(reader.ReadNextRecord());
                Assert.Equal("bad\"tail\"", reader[0]);
                Assert.True(reader.ReadNextRecord());
                Assert.Equal("last", reader[0]);
                Assert.False(reader.ReadNextRecord());
            }
            using (var reader = new CsvReader(new StringReader("A,B\n1,\"2\n"), true, ','))
            {
                // Here the quote is never closed before the input ends, and with no error action
                // set this throws InvalidDataException.
                Assert.Throws<InvalidDataException>(() => reader.ReadNextRecord());
            }
        }

        [Fact]
        public void WritingQuotesEachRecordWithTheCulturesSeparator()
        {
            var writer = new StringWriter();
            CsvWriting.WriteLine(new CultureInfo("de-DE"), writer, new object[] { 1.5, double.NaN, "say \"hi\"", "" });
            // The German culture uses ';' between fields and ',' as decimal mark, so 1.5 becomes
            // "1,5". NaN and the empty string are both written as nothing, without quotes. Other
            // values are quoted, with inner quotes doubled, and no separator follows the last
            // field.
            Assert.Equal("\"1,5\";;\"say \"\"hi\"\"\";" + Environment.NewLine, writer.ToString());
        }
    }
}
