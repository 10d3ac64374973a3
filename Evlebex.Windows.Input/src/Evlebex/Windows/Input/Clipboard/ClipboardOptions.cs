namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// The ceilings on one clipboard snapshot; both default to <see cref="ClipboardLimits.Default"/>.
/// </summary>
public sealed record ClipboardOptions
{
    /// <summary>Gets the time allowed for reading every format of one snapshot.</summary>
    public TimeSpan CaptureBudget { get; init; } = ClipboardLimits.Default.CaptureBudget;

    /// <summary>Gets the most bytes one snapshot holds.</summary>
    public long MaxSnapshotBytes { get; init; } = ClipboardLimits.Default.MaxSnapshotBytes;
}
