using System.IO;
using System.Windows;

namespace Evlebex.App.Model;

/// <summary>
/// Puts the pairing link on the clipboard, kept out of clipboard monitoring, history and cloud sync,
/// and clears it again if it is still there.
/// </summary>
public sealed class WindowsPairingLinkClipboard : IPairingLinkClipboard
{
    // The three formats that ask the viewer to leave this content out of clipboard-monitoring tools,
    // of its history, and of its cloud sync. Each carries a zero value in four bytes.
    internal const string ExcludeFromMonitorProcessing = "ExcludeClipboardContentFromMonitorProcessing";

    internal const string CanIncludeInClipboardHistory = "CanIncludeInClipboardHistory";

    internal const string CanUploadToCloudClipboard = "CanUploadToCloudClipboard";

    private readonly ISystemClipboard _clipboard;

    /// <summary>The exact link this call put down, if nothing has cleared it since.</summary>
    private string? _copied;

    public WindowsPairingLinkClipboard()
        : this(new SystemClipboard())
    {
    }

    // A seam for tests: whether a copy took, and what read-back returns.
    internal WindowsPairingLinkClipboard(ISystemClipboard clipboard) => _clipboard = clipboard;

    /// <inheritdoc />
    /// <remarks>
    /// A refused copy returns false and nothing is recorded as copied.
    /// </remarks>
    public bool Copy(string link)
    {
        ArgumentException.ThrowIfNullOrEmpty(link);

        try
        {
            // Any failure to set the clipboard, retried or not, becomes false; only out-of-memory
            // and access violations escape.
            _clipboard.Set(DataFor(link));
        }
        catch (Exception e) when (e is not (OutOfMemoryException or AccessViolationException))
        {
            return false;
        }

        // Recorded only after a successful set, so a refused copy never leads to a later clear.
        _copied = link;

        return true;
    }

    /// <inheritdoc />
    public void ClearIfUnchanged()
    {
        // Taken and reset before the read, so each copy gets one clear attempt at most, even if
        // reading fails.
        string? copied = _copied;
        if (copied is null)
        {
            return;
        }

        _copied = null;

        try
        {
            // Ordinal match: if the user has copied anything else since, it is left alone.
            if (string.Equals(_clipboard.GetText(), copied, StringComparison.Ordinal))
            {
                _clipboard.Clear();
            }
        }
        catch (Exception e) when (e is not (OutOfMemoryException or AccessViolationException))
        {
            // Clearing is tidiness; a failure here is not reported.
        }
    }

    /// <summary>
    /// The text goes down as Unicode text beside the three marker formats, all in one data object.
    /// </summary>
    internal static DataObject DataFor(string link)
    {
        DataObject data = new();
        data.SetText(link, TextDataFormat.UnicodeText);
        // Each marker needs its own stream; one shared stream would be read once and left at its
        // end for the other formats.
        data.SetData(ExcludeFromMonitorProcessing, new MemoryStream(new byte[4]));
        data.SetData(CanIncludeInClipboardHistory, new MemoryStream(new byte[4]));
        data.SetData(CanUploadToCloudClipboard, new MemoryStream(new byte[4]));

        return data;
    }
}
