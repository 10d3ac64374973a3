namespace Evlebex.App.Model;

/// <summary>
/// Puts scan text on the Windows clipboard, riding out the moments another process holds it open.
/// </summary>
public sealed class WindowsClipboardText : IClipboardText
{
    /// <inheritdoc />
    public void SetText(string text)
    {
        ArgumentNullException.ThrowIfNull(text);

        // A clipboard held open by another process is retried before any failure reaches the
        // caller.
        ClipboardRetry.Run(() => System.Windows.Clipboard.SetText(text));
    }
}
