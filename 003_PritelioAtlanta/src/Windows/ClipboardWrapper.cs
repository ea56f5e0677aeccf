/*
 * Implements IClipboardWrapper over the WPF Clipboard. Each setter clears the clipboard, then
 * writes, and reports a COMException from either step, such as when the clipboard cannot be
 * opened, as false instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Pritelio.Atlanta.Windows
{
    public class ClipboardWrapper : IClipboardWrapper
    {
        public bool SetText(string text)
        {
            return Set(() => Clipboard.SetText(text));
        }

        public bool SetDataObject(IDataObject data, bool keepAfterExit)
        {
            return Set(() => Clipboard.SetDataObject(data, keepAfterExit));
        }

        private static bool Set(Action action)
        {
            try
            {
                Clipboard.Clear();
                action();
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }
    }
}
