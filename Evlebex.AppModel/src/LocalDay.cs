namespace Evlebex.AppModel;

/// <summary>The arithmetic of a day boundary in one zone rather than at one instant, so
/// that the tests can treat "now" as a value instead of a condition that cannot be fixed.</summary>
internal static class LocalDay
{
    public static TimeSpan UntilNextDay(DateTimeOffset now, TimeZoneInfo zone)
    {
        var here = TimeZoneInfo.ConvertTime(now, zone);
        // The next local midnight, taken from the zone's wall clock rather than from UTC.
        var midnight = here.Date.AddDays(1);
        while (zone.IsInvalidTime(midnight)) midnight = midnight.AddMinutes(30);
        // In the repeated hour of a fall-back night, the day begins on the first pass,
        // which carries the larger offset.
        var offset = zone.IsAmbiguousTime(midnight)
            ? zone.GetAmbiguousTimeOffsets(midnight).Max()
            : zone.GetUtcOffset(midnight);
        // Example: 23:00 at offset +01:00 gives one hour to the next midnight.
        var remaining = new DateTimeOffset(midnight, offset) - now;
        // The extra second lands the wake just past the boundary, and a negative gap is clamped so
        // the result is never below one second.
        return (remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero) + TimeSpan.FromSeconds(1);
    }
}
