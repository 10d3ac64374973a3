using System.Runtime.InteropServices;
using System.Windows;

namespace Evlebex.App.Model;

/// <summary>
/// The system clipboard, with every call retried while another process holds it open.
/// </summary>
internal sealed class SystemClipboard : ISystemClipboard
{
    public void Set(IDataObject data) =>
        ClipboardRetry.Run(() => Clipboard.SetDataObject(data, copy: true));

    public string? GetText()
    {
        try
        {
            // Only a busy clipboard is retried; a COMException after the last try becomes null
            // below.
            return ClipboardRetry.Run(() => Clipboard.ContainsText() ? Clipboard.GetText() : null);
        }
        catch (COMException)
        {
            // An unreadable clipboard counts as holding no text.
            return null;
        }
    }

    /// <summary>
    /// Clear has no result, so it goes through the Action overload.
    /// </summary>
    public void Clear() => ClipboardRetry.Run(Clipboard.Clear);
}
