/*
 * Defines what each ImportWizard page supplies: a hosted control, header text, a readiness flag
 * with its change event, and hooks called when the page is entered or left.
 */
using System;
using System.Windows.Forms;

namespace WcfRawDataReaderClient
{
    public interface IWizardPage
    {
        UserControl PageControl { get; }
        string Title { get; }
        string Subtitle { get; }
        bool CanContinue { get; }
        event EventHandler ValuesChanged;
        bool IsRelevant { get; }
        bool Deactivate(WizardDirection direction);
        void Activate(WizardDirection direction);
    }
}
