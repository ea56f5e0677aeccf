/*
 * Shows a modal box built in code: an optional system icon, a message whose web addresses can be
 * clicked, and one OK button. A regular expression finds the addresses, each is stored as link
 * data, and a clicked one is opened through a Uri.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Pritelio.Atlanta.Extensions;

namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// A message box whose web addresses are links that open in the browser.
	/// </summary>
	public static class HyperlinkMessageBox
	{
		private static readonly Regex webAddress = new Regex(@"(https?://|www\.)[^\s<>""]+[^\s<>"".,;:!?)]");

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxIcon icon)
		{
			// The using blocks dispose the form and its controls once the dialog has closed.
			using (var form = new Form())
			using (var iconBox = new PictureBox())
			using (var message = new LinkLabel())
			using (var ok = new Button())
			{
				form.Text = caption;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				// With no owner there is no parent to center on, so the box centers on the screen.
				form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				form.Padding = new Padding(12);

				var image = IconFor(icon);
				iconBox.Image = image == null ? null : image.ToBitmap();
				iconBox.Size = new Size(32, 32);
				iconBox.Location = new Point(12, 12);

				message.Text = text;
				message.AutoSize = true;
				// A height of 0 leaves the height free, so the text wraps at 400 pixels and grows
				// downward.
				message.MaximumSize = new Size(400, 0);
				// 56 clears the 32-pixel icon placed at x = 12, plus a gap.
				message.Location = new Point(image == null ? 12 : 56, 12);
				// Clears the default link area, which covers the whole text, so only the matched
				// addresses become links.
				message.LinkArea = new LinkArea(0, 0);
				foreach (Match match in webAddress.Matches(text))
				{
					var address = match.Value.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" + match.Value : match.Value;
					// Index and length refer to text, which is exactly the label's text.
					message.Links.Add(match.Index, match.Length, address);
				}
				message.LinkClicked += (sender, e) => new Uri((string)e.Link.LinkData).Navigate();

				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				// Placed 16 pixels below the message's preferred height, which is measured before
				// the form lays out.
				ok.Location = new Point(message.Left, message.Top + message.PreferredHeight + 16);

				form.Controls.AddRange(new Control[] { iconBox, message, ok });
				form.AcceptButton = ok;
				// Enter and Esc both press OK, so both return OK.
				form.CancelButton = ok;
				return form.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Hand and Stop share Error's value, Exclamation shares Warning's and Asterisk shares
		/// Information's, so those map too. None gives null, and no icon is shown.
		/// </summary>
		private static Icon IconFor(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Error:
					return SystemIcons.Error;
				case MessageBoxIcon.Warning:
					return SystemIcons.Warning;
				case MessageBoxIcon.Question:
					return SystemIcons.Question;
				case MessageBoxIcon.Information:
					return SystemIcons.Information;
				default:
					return null;
			}
		}
	}
}
