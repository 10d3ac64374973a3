namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// Reads the strings of a version resource.
/// </summary>
internal interface IVersionInfoReader
{
    /// <summary>
    /// Takes the path of the file whose version resource is read.
    /// </summary>
    VersionStrings? Read(string path);
}
