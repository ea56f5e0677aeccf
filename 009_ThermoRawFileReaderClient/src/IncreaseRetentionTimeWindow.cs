/*
 * Modal dialog with one numeric field for the extra minutes. The caller shows it and, after OK,
 * reads ExtraRetentionTime. The OK and Cancel buttons close it through their DialogResult values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ThermoFinniganInclusionListExport
{
    /// <summary>
    /// Asks how many minutes to add on each side of every peak's retention-time window.
    /// </summary>
    public class IncreaseRetentionTimeWindow : Form
    {
        private readonly NumericUpDown extraMinutes;

        public IncreaseRetentionTimeWindow()
        {
            var prompt = new Label
            {
                Text = "Extra retention time added before and after each peak (minutes):",
                Location = new Point(12, 12),
                Size = new Size(300, 32)
            };
            // Accepts 0 to 60 minutes, since Minimum keeps its default of 0, in steps of 0.1 with
            // two decimal places.
            extraMinutes = new NumericUpDown
            {
                Name = "extraMinutes",
                DecimalPlaces = 2,
                Increment = 0.1m,
                Maximum = 60,
                Location = new Point(12, 48),
                Size = new Size(80, 20)
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 80) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 80) };
            Controls.AddRange(new Control[] { prompt, extraMinutes, ok, cancel });
            Text = "Inclusion list";
            ClientSize = new Size(324, 115);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public TimeSpan ExtraRetentionTime
        {
            // Converts the decimal minutes, so 1.25 gives 1 minute 15 seconds.
            get { return TimeSpan.FromMinutes((double)extraMinutes.Value); }
        }
    }
}
