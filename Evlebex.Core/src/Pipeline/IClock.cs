/*
 * Time source: Now measures batch-run gaps, UtcNow stamps log entries.
 */
namespace Evlebex.Core.Pipeline;

public interface IClock
{
    TimeSpan Now { get; }

    DateTimeOffset UtcNow { get; }

    TimeZoneInfo TimeZone { get; }

    Task DelayAsync(TimeSpan delay, CancellationToken cancellationToken);
}
