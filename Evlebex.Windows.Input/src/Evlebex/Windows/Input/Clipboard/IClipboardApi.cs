namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// Clipboard access. Every method requires the clipboard to be open.
/// </summary>
internal interface IClipboardApi
{
    /// <summary>
    /// Changes every time the clipboard contents change; compare values to see whether anyone wrote
    /// in between.
    /// </summary>
    uint SequenceNumber { get; }

    /// <summary>
    /// Returns false while another process holds the clipboard open; callers retry.
    /// </summary>
    bool TryOpen();

    void Close();

    IReadOnlyList<uint> EnumerateFormats();

    string? GetFormatName(uint format);

    uint RegisterFormat(string name);

    byte[]? ReadGlobal(uint format, long maxBytes);

    byte[]? ReadEnhancedMetafile(long maxBytes);

    /// <summary>
    /// Emptying also makes the opening window the clipboard owner, which writing needs.
    /// </summary>
    bool Empty();

    bool WriteGlobal(uint format, ReadOnlySpan<byte> data);

    bool WriteEnhancedMetafile(ReadOnlySpan<byte> bits);
}
