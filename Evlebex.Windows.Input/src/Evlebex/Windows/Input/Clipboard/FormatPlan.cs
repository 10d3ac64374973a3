namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// What to do with one clipboard format.
/// </summary>
internal readonly record struct FormatPlan(
    uint Format,
    string? Name,
    FormatAction Action
);
