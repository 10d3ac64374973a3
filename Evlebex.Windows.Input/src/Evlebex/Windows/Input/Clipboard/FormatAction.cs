namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// What to do with one format.
/// </summary>
internal enum FormatAction
{
    /// <summary>Copy it as a block of memory.</summary>
    CopyGlobal,

    /// <summary>Copy it as a metafile, which memory cannot hold.</summary>
    CopyMetafile,

    /// <summary>Leave it out: Windows synthesises it from another format that is kept.</summary>
    SkipSynthesised,

    /// <summary>Leave it out, and say so.</summary>
    Unsupported,
}
