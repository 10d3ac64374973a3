namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// The waits used when the clipboard is owned by another process.
/// </summary>
internal readonly record struct ClipboardRetryPolicy(
    int MaxAttempts,
    TimeSpan FirstDelay,
    TimeSpan MaxDelay
)
{
    /// <summary>
    /// The wait grows by 10 ms per failed attempt and stops at 50 ms, so ten attempts wait at most
    /// 10+20+30+40+50×5 = 350 ms in all.
    /// </summary>
    public static ClipboardRetryPolicy Default { get; } = new ClipboardRetryPolicy(
        MaxAttempts: 10,
        FirstDelay: TimeSpan.FromMilliseconds(10),
        MaxDelay: TimeSpan.FromMilliseconds(50)
    );

    /// <summary>
    /// Same steps as the default with four times the attempts, for callers that can wait about two
    /// seconds.
    /// </summary>
    public static ClipboardRetryPolicy Patient { get; } = new ClipboardRetryPolicy(
        MaxAttempts: 40,
        FirstDelay: TimeSpan.FromMilliseconds(10),
        MaxDelay: TimeSpan.FromMilliseconds(50)
    );

    /// <summary>The wait after attempt <paramref name="failedAttempt"/> failed.</summary>
    public TimeSpan DelayAfter(int failedAttempt) =>
        TimeSpan.FromTicks(Math.Min(MaxDelay.Ticks, FirstDelay.Ticks * failedAttempt));
}
