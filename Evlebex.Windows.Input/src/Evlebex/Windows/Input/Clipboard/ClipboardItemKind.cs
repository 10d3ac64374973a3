namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// How a captured clipboard item is held.
/// </summary>
internal enum ClipboardItemKind
{
    /// <summary>A block of bytes, owned by global memory.</summary>
    Global,

    /// <summary>An enhanced metafile, owned by Windows rather than by memory.</summary>
    EnhancedMetafile,
}
