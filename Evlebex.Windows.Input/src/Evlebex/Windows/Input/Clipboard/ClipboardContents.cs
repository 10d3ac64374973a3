namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// The formats a snapshot captured, in clipboard order; the payload of a <c>ClipboardSnapshot</c> this adapter took.
/// </summary>
internal sealed class ClipboardContents
{
    public ClipboardContents(IReadOnlyList<ClipboardItem> items) => Items = items;

    /// <summary>No formats at all.</summary>
    public static ClipboardContents Empty { get; } = new ClipboardContents([]);

    public IReadOnlyList<ClipboardItem> Items { get; }
}
