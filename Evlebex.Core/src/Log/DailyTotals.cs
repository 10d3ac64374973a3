using System.Globalization;

namespace Evlebex.Core.Log;

/// <summary>One local day's scan counts by <see cref="OutcomeCategory"/>; <paramref name="Day"/> is its <see cref="DayKey"/>.</summary>
public sealed record DailyTotals(string Day, int Typed, int NotTyped, int Rejected)
{
    /// <summary>The local date of <paramref name="date"/> in <paramref name="zone"/>, as yyyy-MM-dd.</summary>
    public static string DayKey(DateTimeOffset date, TimeZoneInfo zone) =>
        TimeZoneInfo.ConvertTime(date, zone).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
}
