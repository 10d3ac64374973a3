namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// Registered clipboard format names.
/// </summary>
internal static class ClipboardFormats
{
    /// <summary>
    /// Formats that only work through OLE: their bytes refer to objects or storage of the owner, so a
    /// copy cannot bring them back.
    /// </summary>
    public static IReadOnlySet<string> OleOnly { get; } = new HashSet<string>(StringComparer.Ordinal)
    {
        "Ole Private Data",
        "DataObject",
        "Object Descriptor",
        "Link Source Descriptor",
        "Embed Source",
        "Embedded Object",
        "Link Source",
        "Native",
        "OwnerLink",
        "ObjectLink",
    };
}
