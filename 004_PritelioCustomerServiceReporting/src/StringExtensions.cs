/*
 * Wraps text at spaces to a maximum line length, keeping the original line breaks.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Pritelio.CustomerService.Reporting
{
	public static class StringExtensions
	{
		public static string BreakUpLongLines(this string message, int maximumLineLength)
		{
			var builder = new StringBuilder();
			foreach (var paragraph in message.Split('\n'))
			{
				foreach (var section in paragraph.SplitLine(maximumLineLength))
				{
					if (builder.Length > 0)
					{
						builder.AppendLine();
					}

					builder.Append(section);
				}
			}
			return builder.ToString();
		}

		private static IEnumerable<string> SplitLine(this string line, int maximumLineLength)
		{
			var builder = new StringBuilder();
			var words = line.Split(' ');
			foreach (var rawWord in words)
			{
				var section = rawWord.Replace("\r", string.Empty).Replace("\n", string.Empty);
				// Worked example with a maximum of 10: "aaa bbb ccc dd" yields "aaa bbb" (3+1+3 =
				// 7) and "ccc dd", since adding ccc would make 11. A single word longer than the
				// maximum stays whole on its own line.
				if (builder.Length > 0 && builder.Length + section.Length + 1 > maximumLineLength)
				{
					yield return builder.ToString();
					builder = new StringBuilder();
				}

				if (builder.Length > 0)
				{
					builder.Append(" ");
				}

				builder.Append(section);
			}
			yield return builder.ToString();
		}
	}
}
