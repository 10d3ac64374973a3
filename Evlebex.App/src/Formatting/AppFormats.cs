using System.Globalization;
using Evlebex.App.Model;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Unicode;
using Evlebex.Localization;

namespace Evlebex.App.Formatting;

/// <summary>Times and numbers as the app shows them, in the interface culture.</summary>
public static class AppFormats
{
    /// <summary>The culture the app formats in.</summary>
    public static CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

    public static string LongTime(DateTimeOffset time, TimeZoneInfo zone)
        => TimeZoneInfo.ConvertTime(time, zone).ToString(Culture.DateTimeFormat.LongTimePattern, Culture);

    public static string ShortTime(DateTimeOffset time, TimeZoneInfo zone)
        => TimeZoneInfo.ConvertTime(time, zone).ToString(Culture.DateTimeFormat.ShortTimePattern, Culture);

    /// <summary>The time alone for today; before that, the short month and day with the time.</summary>
    public static string LogTime(DateTimeOffset time, DateTimeOffset now, TimeZoneInfo zone)
    {
        var local = TimeZoneInfo.ConvertTime(time, zone);
        if (local.Date == TimeZoneInfo.ConvertTime(now, zone).Date)
            return local.ToString(Culture.DateTimeFormat.LongTimePattern, Culture);
        // The full month name is shortened in the culture's own month-day pattern, keeping its
        // order of month and day.
        var monthDay = Culture.DateTimeFormat.MonthDayPattern.Replace("MMMM", "MMM", StringComparison.Ordinal);
        return local.ToString(monthDay, Culture) + " " + local.ToString(Culture.DateTimeFormat.ShortTimePattern, Culture);
    }

    public static string Number(long value) => value.ToString("N0", Culture);

    /// <summary>The time left in whole seconds, rounded up, as minutes and seconds.</summary>
    public static string Countdown(TimeSpan remaining)
    {
        // Negative time shows as 0:00, and a part second counts up: 61.2 seconds shows as 1:02.
        var seconds = (int)Math.Ceiling(Math.Max(0d, remaining.TotalSeconds));
        // The invariant culture keeps the colon and digits the same in every interface culture.
        return string.Create(CultureInfo.InvariantCulture, $"{seconds / 60}:{seconds % 60:D2}");
    }
}

/// <summary>The web pages the app links to.</summary>
public static class AppLinks
{
    public const string Download = "https://www.vendor.example/evlebex/#download";

    private const string Root = "https://www.vendor.example/evlebex/";

    public static string Support(string language) => Page("support.html", language);

    public static string Privacy(string language) => Page("privacy.html", language);

    /// <summary>A page in the given language; the English pages sit at the root.</summary>
    public static string Page(string name, string language)
    {
        ArgumentException.ThrowIfNullOrEmpty(name);
        ArgumentException.ThrowIfNullOrEmpty(language);
        // English only when the tag is exactly "en"; any other tag, "en-GB" included, becomes a
        // lowercased folder, as in "de/support.html".
        return language == "en" ? Root + name : Root + language.ToLowerInvariant() + "/" + name;
    }
}

/// <summary>How a sender appears in the app, next to their name.</summary>
/// <remarks>
/// The ID appears so that two devices with the same name can be told apart.
/// </remarks>
public static class DeviceText
{
    /// <summary>The name with its short ID (<c>iPhone · 5a4e…</c>).</summary>
    public static string Title(string name, string id) => Strings.Format("device.title", name, id.Length <= 4 ? id : id[..4]);

    public static string Title(DeviceInfo device) => Title(device.Name, device.Id);

    /// <summary>The platform and the app's version, either one alone, or <c>null</c> when neither is known.</summary>
    public static string? Platform(string platform, string appVersion)
    {
        var name = Known(platform);
        var version = Known(appVersion);
        return (name, version) switch
        {
            ({ }, { }) => Strings.Format("device.platform_and_version", name, version),
            ({ }, null) => name,
            (null, { }) => Strings.Format("device.version", version),
            _ => null,
        };
    }

    public static string? Platform(DeviceInfo device) => Platform(device.Platform, device.AppVersion);

    /// <summary>The id in four-character groups, so it reads as an ID rather than a hash.</summary>
    public static string Grouped(string id)
    {
        // Capacity covers one space per group of four; an ID of 10 characters reads "abcd efgh
        // ij".
        var text = new System.Text.StringBuilder(id.Length + id.Length / 4);
        for (var start = 0; start < id.Length; start += 4)
        {
            if (start > 0)
                text.Append(' ');
            text.Append(id, start, Math.Min(4, id.Length - start));
        }
        return text.ToString();
    }

    private static string? Known(string? text) => string.IsNullOrEmpty(text) ? null : text;
}

/// <summary>The view model's spoken seam, over <see cref="CodeDisplay"/>.</summary>
public static class SpokenCode
{
    /// <summary>The code's text elements separated by spaces, so look-alikes come apart visibly.</summary>
    public static string Spell(string code)
    {
        var visible = CodeDisplay.Visible(code);
        var spelled = new System.Text.StringBuilder(visible.Length * 2);
        var enumerator = StringInfo.GetTextElementEnumerator(visible);
        while (enumerator.MoveNext())
        {
            // The space goes before every element but the first, so there is no trailing space.
            if (spelled.Length > 0)
                spelled.Append(' ');
            spelled.Append(enumerator.GetTextElement());
        }
        return spelled.ToString();
    }
}
