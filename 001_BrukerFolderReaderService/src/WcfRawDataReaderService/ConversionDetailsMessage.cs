using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace WcfRawDataReaderService {
	/// <summary>
	/// One entry of the conversion details, with an optional link (address and caption).
	/// </summary>
	public class ConversionDetailsMessage {
		public ConversionDetailsMessage(string text)
			: this(text, null) {
		}

		public ConversionDetailsMessage(string text, Tuple<Uri, string> link) {
			Text = text;
			Link = link;
		}

		public string Text { get; private set; }

		public Tuple<Uri, string> Link { get; private set; }
	}

	/// <summary>
	/// Builds a table of lines, each indented by its level.
	/// </summary>
	public class ConversionDetailsMessageBuilder {
		private const string Indent = "    ";
		private readonly List<string> lines = new List<string>();

		public void Add(int indent, string text) {
			lines.Add(string.Concat(Enumerable.Repeat(Indent, indent)) + text);
		}

		public void AddFormat(int indent, string format, params object[] args) {
			Add(indent, string.Format(CultureInfo.InvariantCulture, format, args));
		}

		public override string ToString() {
			return string.Join(Environment.NewLine, lines);
		}
	}
}
