using Evlebex.Core.Collections;
using Evlebex.Core.Log;

namespace Evlebex.Core.App;

/// <summary>
/// What state.json keeps between launches: the scan log (newest first), the counters of the day
/// last scanned on, and which removed devices have been told of their removal.
/// </summary>
public sealed record PersistedState
{
    /// <summary>Every recorded scan, newest first.</summary>
    public EquatableArray<LogEntry> Log { get; init; }

    /// <summary>The counters of the local day the last scan fell on.</summary>
    public DailyTotals? Totals { get; init; }

    /// <summary>Ids of removed devices that were told of their removal.</summary>
    public EquatableArray<string> RemovalDelivered { get; init; }

    /// <summary>Adds <paramref name="entry"/> to the log and counts it into its local day.</summary>
    public PersistedState Record(LogEntry entry, TimeZoneInfo zone)
    {
        var day = DailyTotals.DayKey(entry.Date, zone);
        var totals = Totals is { } stored && stored.Day == day ? stored : new DailyTotals(day, 0, 0, 0);
        totals = entry.OutcomeCategory switch
        {
            OutcomeCategory.Typed => totals with { Typed = totals.Typed + 1 },
            OutcomeCategory.NotTyped => totals with { NotTyped = totals.NotTyped + 1 },
            _ => totals with { Rejected = totals.Rejected + 1 },
        };
        return this with { Log = [entry, .. Log], Totals = totals };
    }

    /// <summary>Empties the log; the day's counters stay.</summary>
    public PersistedState ClearLog() => this with { Log = default };

    /// <summary>Today's counters in <paramref name="zone"/>; zeros when nothing was counted today.</summary>
    public DailyTotals TodayTotals(DateTimeOffset now, TimeZoneInfo zone)
    {
        var day = DailyTotals.DayKey(now, zone);
        return Totals is { } stored && stored.Day == day ? stored : new DailyTotals(day, 0, 0, 0);
    }

    /// <summary>Whether the removed device <paramref name="deviceId"/> was told of its removal.</summary>
    public bool IsRemovalDelivered(string deviceId) => RemovalDelivered.Contains(deviceId);

    /// <summary>This state with the device's removal marked as told or not.</summary>
    public PersistedState WithRemovalDelivered(bool delivered, string deviceId) => this with
    {
        RemovalDelivered = delivered
            ? [.. RemovalDelivered.Where(id => id != deviceId), deviceId]
            : [.. RemovalDelivered.Where(id => id != deviceId)],
    };
}
