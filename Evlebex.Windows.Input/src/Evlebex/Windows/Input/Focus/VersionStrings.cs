namespace Evlebex.Windows.Input.Focus;

/// <summary>The file description and product name read from an executable's version resource.</summary>
internal sealed record VersionStrings(string? FileDescription, string? ProductName);
