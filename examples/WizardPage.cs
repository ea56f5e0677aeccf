/*
 * Offers a wizard page holding one check box, labelled with the question, on a bare UserControl.
 * The wizard may go on only while the box is ticked. Ticking or unticking raises ValuesChanged, so
 * the host can read CanContinue again. The page starts out relevant, activating it does nothing,
 * and leaving it is always allowed.
 */
using System;
using System.Windows.Forms;
using WcfRawDataReaderClient;

namespace Example
{
    /// <summary>
    /// A wizard page of the example: a check box that the user ticks before going on.
    /// </summary>
    public class WizardPage : IWizardPage
    {
        private readonly UserControl control = new UserControl();
        private readonly CheckBox agree = new CheckBox { AutoSize = true };

        public WizardPage(string title, string subtitle, string question)
        {
            Title = title;
            Subtitle = subtitle;
            IsRelevant = true;
            agree.Text = question;
            agree.Name = "agree";
            // The ?. skips the call while nothing has subscribed to ValuesChanged.
            agree.CheckedChanged += (s, e) => ValuesChanged?.Invoke(this, EventArgs.Empty);
            control.Controls.Add(agree);
        }

        public UserControl PageControl { get { return control; } }
        public string Title { get; private set; }
        public string Subtitle { get; private set; }
        public bool CanContinue { get { return agree.Checked; } }
        public event EventHandler ValuesChanged;
        public bool IsRelevant { get; set; }
        public bool Deactivate(WizardDirection direction) { return true; }
        public void Activate(WizardDirection direction) { }
    }
}
