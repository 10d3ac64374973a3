namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// One captured format: its number, its registered name (null for standard formats), how it is held and its bytes.
/// </summary>
internal sealed record ClipboardItem(uint Format, string? Name, ClipboardItemKind Kind, byte[] Data);
