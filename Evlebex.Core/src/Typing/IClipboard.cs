namespace Evlebex.Core.Typing;

/// <summary>The Windows clipboard with its change counter.</summary>
public interface IClipboard
{
    /// <summary>
    /// Increments for every change, including this app's own writes.
    /// </summary>
    long SequenceNumber { get; }

    /// <summary>The clipboard's current content, which may be nothing.</summary>
    ClipboardSnapshot Capture();

    /// <summary>Writes text marked so clipboard histories skip it.</summary>
    void WritePrivateText(string text);

    /// <summary>Empties the clipboard.</summary>
    void Clear();

    /// <summary>Gives the clipboard back its captured content.</summary>
    void Restore(ClipboardSnapshot snapshot);
}
