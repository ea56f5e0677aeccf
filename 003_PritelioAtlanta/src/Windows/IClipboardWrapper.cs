/*
 * Clipboard write operations behind an interface, each returning whether the write succeeded.
 */
using System.Windows;

namespace Pritelio.Atlanta.Windows
{
    public interface IClipboardWrapper
    {
        bool SetText(string text);
        bool SetDataObject(IDataObject data, bool keepAfterExit);
    }
}
