/*
 * Guesses the culture a CSV file was written in, from its header line and its data. The header is
 * read first, and each candidate list separator is scored by how many of the expected column
 * headings a CSV reader split on it can find. The best separator is then used to read the header
 * again together with the rest of the data, looking for the first numeric field that holds a comma
 * or a period. That separator pair is mapped to a culture, and the current culture is used
 * wherever no guess can be made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Pritelio.Atlanta.Readers;

namespace Pritelio.Atlanta.CsvParse
{
	public static class CsvFormatSniffer
	{
		/// <summary>
		/// Candidate list separators; the order matters, because on a tie the earlier entry wins.
		/// </summary>
		private static readonly string[] listSeparators = new[] { ",", ";", "\u1363", "\u060C" };
		private static readonly string[] decimalSeparators = new[] {",", "."};
		
		public static string SniffListSeparatorFromHeader(string header, params string[] expected)
		{
			var counts = listSeparators.ToDictionary(listSeparator => listSeparator,
				listSeparator => CountColumns(header, listSeparator, expected));
			// Comma is the starting pick, and the strict comparison below keeps it on ties: if
			// comma and semicolon both find 2 headings, comma is returned.
			var best = listSeparators[0];
			foreach(var count in counts)
			{
				if(count.Value > counts[best])
				{
					best = count.Key;
				}
			}
			// When no separator finds even one expected heading, the current culture's list
			// separator is returned instead of a guess.
			return counts[best] <= 0 ? CultureInfo.CurrentCulture.TextInfo.ListSeparator : best;
		}

		private static int CountColumns(string header, string listSeparator, IEnumerable<string> columns)
		{
			// Only the first character of the separator string is given to the reader.
			using(var reader = new CsvReader(new StringReader(header), true, listSeparator[0]))
			{
				reader.DefaultParseErrorAction = ParseErrorAction.AdvanceToNextLine;
				// Each expected heading is looked up, and only those that resolve to an index of
				// zero or more are counted.
				return columns.Select(reader.GetFieldIndex).Count(i => i >= 0);
			}
		}

		private static string SniffDecimalSeparator(TextReader reader, string header, string delimiter, IEnumerable<string> numericColumnHeadings)
		{
			// The header was already taken from the reader, so it is put back in front of the
			// remaining text, and the CSV reader sees the headings again.
			using (var bufferingReader = new MergeReader(new StringReader(header + Environment.NewLine), reader))
			using (var csvReader = new CsvReader(bufferingReader, true, delimiter[0]))
			{
				var numericColumnIndices = numericColumnHeadings.Select(csvReader.GetFieldIndex).Where(index => index >= 0).ToArray();

				while(csvReader.ReadNextRecord())
				{
					foreach(var fieldIndex in numericColumnIndices)
					{
						// Comma is tested before period, so a field such as "1,234.5" yields ",".
						// The first matching field in any record decides the result.
						foreach (var separator in decimalSeparators.Where(csvReader[fieldIndex].Contains))
						{
							return separator;
						}
					}
				}
			}
			// Reached when no numeric column was found or no value in one held either separator.
			return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		}

		private static CultureInfo PickCulture(string delimiter, string separator)
		{
			var current = CultureInfo.CurrentCulture;
			// If the current culture already uses both guessed separators, it is kept as is.
			if (delimiter.Equals(current.TextInfo.ListSeparator) && 
				separator.Equals(current.NumberFormat.NumberDecimalSeparator))
			{
				return current;
			}
			switch (delimiter)
			{
				case ",":
					// For example, a "," delimiter with a "," decimal separator gives es-AR, and a
					// "." decimal separator gives en.
					return (separator == ",") ? new CultureInfo("es-AR") : new CultureInfo("en");
				case ";":
					return (separator == ".") ? new CultureInfo("ar") : new CultureInfo("es");
				case "\u1363":
					return new CultureInfo("am");
				case "\u060C":
					return new CultureInfo("dv");
			}
			// Reached for a delimiter outside the candidate list, which can happen when the
			// current culture's list separator was used as the fallback.
			return current;
		}
		
		public static CultureInfo SniffCultureFromFile(TextReader reader, string[] numericColumnHeadings, string[] otherColumnHeadings)
		{
			var csvHeader = reader.ReadLine();
			if (csvHeader == null)
			{
				throw new IOException("Could not read from file.");
			}
			// Both heading lists together, with duplicates removed, are used to score the
			// delimiter.
			var delimiter = SniffListSeparatorFromHeader(csvHeader, numericColumnHeadings.Union(otherColumnHeadings).ToArray());
			var decimalSeparator = SniffDecimalSeparator(reader, csvHeader, delimiter, numericColumnHeadings);
			return PickCulture(delimiter, decimalSeparator);
		}

	}
}
