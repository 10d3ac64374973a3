/*
 * Reads a file's description and product name through FileVersionInfo, and returns null when that
 * read throws an I/O, access or argument error, which the display-name choice then falls back
 * from.
 */
using System.Diagnostics;

namespace Evlebex.Windows.Input.Focus;

/// <summary>Reads a file’s version info.</summary>
internal sealed class FileVersionReader : IVersionInfoReader
{
    /// <summary>The one reader, shared by every worker.</summary>
    public static FileVersionReader Instance { get; } = new();

    /// <inheritdoc />
    public VersionStrings? Read(string path)
    {
        try
        {
            var info = FileVersionInfo.GetVersionInfo(path);
            return new VersionStrings(info.FileDescription, info.ProductName);
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or ArgumentException)
        {
            // Only those three exception types become null; any other exception still propagates
            // to the caller.
            return null;
        }
    }
}
