namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// The ceilings on one snapshot.
/// </summary>
internal sealed record ClipboardLimits(
    TimeSpan CaptureBudget,
    long MaxSnapshotBytes
)
{
    /// <summary>
    /// Half a second to read every format, and at most 64 MiB (67,108,864 bytes) held per snapshot.
    /// </summary>
    public static ClipboardLimits Default { get; } = new ClipboardLimits(
        CaptureBudget: TimeSpan.FromMilliseconds(500),
        MaxSnapshotBytes: 64L * 1024 * 1024
    );
}
