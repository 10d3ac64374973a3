using Evlebex.Core.Typing;

namespace Evlebex.AppModel;

/// <summary>The two rules for a secret being carried on the clipboard: private writes only
/// (no Universal Clipboard, no history), and clear only what this app put there.</summary>
public sealed class PairingLinkClipboard(IClipboard clipboard)
{
    private long? _sequence;

    /// <summary>
    /// The clipboard's change counter shows whether anything has been written since this app's
    /// copy.
    /// </summary>
    public bool HoldsLink => _sequence is { } s && clipboard.SequenceNumber == s;

    public void Copy(string link)
    {
        clipboard.WritePrivateText(link);
        _sequence = clipboard.SequenceNumber;
    }

    public void Clear()
    {
        // The check comes before the reset, since clearing the stored counter would make the link
        // look absent.
        var held = HoldsLink;
        _sequence = null;
        if (held) clipboard.Clear();
    }
}
