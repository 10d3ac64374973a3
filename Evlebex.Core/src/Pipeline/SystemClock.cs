using System.Diagnostics;

namespace Evlebex.Core.Pipeline;

/// <summary>Production <see cref="IClock"/> backed by the host's monotonic clock.</summary>
public sealed class SystemClock : IClock
{
    /// <summary>Process-wide instance. Stateless, safe to share.</summary>
    public static SystemClock Instance { get; } = new();

    /// <summary>
    /// Captured once when the type initializes, so Now counts elapsed time from that point rather
    /// than wall-clock time, and changes to the system clock never move it backward or forward.
    /// </summary>
    private static readonly long Origin = System.Diagnostics.Stopwatch.GetTimestamp();

    /// <inheritdoc />
    public TimeSpan Now => System.Diagnostics.Stopwatch.GetElapsedTime(Origin);

    /// <inheritdoc />
    public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;

    /// <inheritdoc />
    public TimeZoneInfo TimeZone { get { TimeZoneInfo.ClearCachedData(); return TimeZoneInfo.Local; } }

    /// <inheritdoc />
    public Task DelayAsync(TimeSpan delay, CancellationToken cancellationToken)
        => Task.Delay(delay, cancellationToken);
}
