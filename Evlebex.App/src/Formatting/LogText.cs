using System.Globalization;
using System.Runtime.InteropServices;
using Evlebex.App.Model;
using Evlebex.Core;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;
using SymbologyKind = Evlebex.Core.Symbology;

namespace Evlebex.App.Formatting;

/// <summary>The localized wording for log rows, kept apart from the view models.</summary>
public static class LogText
{
    /// <summary>The symbology of a log row, named for a person.</summary>
    /// <remarks>Anything without a name of its own is shown by <see cref="Symbologies.DisplayName"/>.</remarks>
    public static string Symbology(string raw) => Symbologies.FromLenient(raw) switch
    {
        SymbologyKind.Qr => Strings.Get("symbology.qr"),
        SymbologyKind.MicroQr => Strings.Get("symbology.microQR"),
        SymbologyKind.DataMatrix => Strings.Get("symbology.dataMatrix"),
        SymbologyKind.Aztec => Strings.Get("symbology.aztec"),
        SymbologyKind.Manual => Strings.Get("log.manual"),
        SymbologyKind.Unknown => Strings.Get("log.unknown"),
        var other => Symbologies.DisplayName(other),
    };

    /// <summary>"Typed" for a row that completed, or "Not typed", which is a different answer and not a failure.</summary>
    public static string Result(OutcomeCategory category) => category switch
    {
        OutcomeCategory.Typed => Strings.Get("log.typed"),
        OutcomeCategory.NotTyped => Strings.Get("log.not_typed"),
        _ => Strings.Get("log.rejected"),
    };

    /// <summary>The result of a log row, with why when there is a reason to give.</summary>
    public static string ResultWithReason(LogEntry entry)
    {
        // The result word stands alone when the row has no reason to give.
        var result = Result(entry.OutcomeCategory);
        return ReasonText(entry) is { } reason ? Strings.Format("device.title", result, reason) : result;
    }

    /// <summary>Why a code was not typed, in plain language, or <c>null</c> when there is nothing to say.</summary>
    /// <param name="entry">So, unlike the pipeline text, this can see the note kept with the row.</param>
    public static string? ReasonText(LogEntry entry)
    {
        // These notes have a wording of their own whatever the reason, so they are checked before
        // it.
        switch (entry.Note)
        {
            case { Kind: LogNoteKind.Interrupted } noted:
                return Strings.Plural("log.stopped_after_characters", noted.After);
            case { Kind: LogNoteKind.PastedForInputMethod }:
                return Strings.Get("log.pasted_input_method");
            case { Kind: LogNoteKind.ClipboardNotRestored }:
                return Strings.Get("log.clipboard_not_restored");
        }
        // A row with no reason and none of those notes has nothing to explain.
        if (entry.Reason is not { } reason)
            return null;
        return ReasonText(reason, entry.Note);
    }

    /// <param name="note">
    /// The distinction a reason hides: secure input covers the active-password-field case this names,
    /// so only the cause tells whether the line says the field is password-protected.
    /// </param>
    public static string ReasonText(AckReason reason, LogNote? note) => Strings.Get(reason switch
    {
        AckReason.Paused => "log.paused",
        AckReason.OutputOff => "log.typing_off",
        AckReason.SecureInput => note is { Kind: LogNoteKind.SecureDesktop }
                                     ? "log.secure_desktop"
                                     : "log.password_field_active",
        AckReason.BlockedApp => note?.Kind switch
        {
            LogNoteKind.FocusElsewhere => "log.focus_in_another_app",
            LogNoteKind.OwnApp => "log.evlebex_was_in_front",
            LogNoteKind.NotAllowed => "log.not_on_allowed_apps",
            LogNoteKind.AppSwitched => "log.another_app_came_to_the_front",
            LogNoteKind.ElevatedTarget => "log.elevated_target",
            _ => "log.blocked_app",
        },
        AckReason.TooLong => "log.too_long",
        AckReason.Empty => "log.empty_code",
        AckReason.InvalidCharacters => "log.characters_not_allowed",
        AckReason.DeviceDisabled => "log.iphone_turned_off",
        AckReason.Cancelled => note?.Kind switch
        {
            LogNoteKind.AppSwitched => "log.batch_stopped",
            LogNoteKind.ModifierHeld => "log.modifier_held",
            _ => "log.cancelled",
        },
        _ => "log.error",
    });
}

/// <summary>
/// Relative times ("5 minutes ago") from the ICU that ships with Windows. Where it cannot be
/// loaded, <see cref="RelativeTime.Format"/> falls back to the <c>g</c> date pattern.
/// </summary>
internal static partial class RelativeTime
{
    private const int StyleLong = 0;

    private const int CapitalizationNone = 256;

    /// <summary>Chosen without the formatter, so which unit a difference gets is decidable and tested.</summary>
    internal static (RelativeUnit Unit, int Offset) Choose(DateTimeOffset when, DateTimeOffset now, TimeZoneInfo zone)
    {
        var difference = now - when;
        // The sign follows the formatter's convention: a time in the past gives a negative offset,
        // one in the future a positive one.
        var past = difference < TimeSpan.Zero ? 1 : -1;
        var magnitude = difference.Duration();
        // Each unit below a day truncates: 59 minutes 59 seconds is 59 minutes, not an hour.
        if (magnitude < TimeSpan.FromMinutes(1))
            return (RelativeUnit.Second, past * (int)magnitude.TotalSeconds);
        if (magnitude < TimeSpan.FromHours(1))
            return (RelativeUnit.Minute, past * (int)magnitude.TotalMinutes);
        if (magnitude < TimeSpan.FromDays(1))
            return (RelativeUnit.Hour, past * (int)magnitude.TotalHours);

        // From a day on, the count is of whole local calendar days.
        var days = Math.Abs((TimeZoneInfo.ConvertTime(now, zone).Date - TimeZoneInfo.ConvertTime(when, zone).Date).Days);
        if (days < 7)
            return (RelativeUnit.Day, past * days);
        // Weeks, months and years divide whole days and truncate: 29 days is 4 weeks, 364 days is
        // 12 months.
        if (days < 30)
            return (RelativeUnit.Week, past * (days / 7));
        if (days < 365)
            return (RelativeUnit.Month, past * (days / 30));
        return (RelativeUnit.Year, past * (days / 365));
    }

    internal static string Format(DateTimeOffset when, DateTimeOffset now, TimeZoneInfo zone, string language, CultureInfo fallback)
    {
        var (unit, offset) = Choose(when, now, zone);
        // When the ICU formatter cannot be loaded or fails, the absolute local time in the
        // fallback culture is shown instead.
        return TryFormat(IcuLocale(language), unit, offset)
               ?? TimeZoneInfo.ConvertTime(when, zone).ToString("g", fallback);
    }

    /// <summary>
    /// ICU takes underscores between subtags; "zh-Hant" is mapped to a full locale with a region.
    /// </summary>
    internal static string IcuLocale(string language) => language switch
    {
        "zh-Hant" => "zh_Hant_HK",
        _ => language.Replace('-', '_'),
    };

    private static string? TryFormat(string locale, RelativeUnit unit, int offset)
    {
        try
        {
            int status = 0;
            var formatter = Open(locale, 0, StyleLong, CapitalizationNone, ref status);
            // A positive ICU status is an error; zero or negative warnings are accepted.
            if (status > 0 || formatter == IntPtr.Zero)
                return null;
            try
            {
                // 128 characters is the most a result may take; a longer one fails through the
                // status and gives null.
                var buffer = new char[128];
                unsafe
                {
                    // The buffer is pinned for the native call, which writes into it directly.
                    fixed (char* result = buffer)
                    {
                        status = 0;
                        var length = FormatText(formatter, offset, (int)unit, result, buffer.Length, ref status);
                        return status > 0 || length <= 0 ? null : new string(result, 0, length);
                    }
                }
            }
            finally
            {
                // The formatter is closed on every path out once it has been opened.
                Close(formatter);
            }
        }
        catch (Exception exception) when (exception is DllNotFoundException or EntryPointNotFoundException or BadImageFormatException)
        {
            return null;
        }
    }

    [LibraryImport("icu.dll", EntryPoint = "ureldatefmt_open", StringMarshalling = StringMarshalling.Utf8)]
    private static partial IntPtr Open(string locale, IntPtr numberFormat, int width, int capitalization, ref int status);

    [LibraryImport("icu.dll", EntryPoint = "ureldatefmt_close")]
    private static partial void Close(IntPtr formatter);

    [LibraryImport("icu.dll", EntryPoint = "ureldatefmt_format")]
    private static unsafe partial int FormatText(IntPtr formatter, double offset, int unit, char* result, int capacity, ref int status);
}

/// <summary>
/// The units a relative time is told in, valued as ICU's <c>URelativeDateTimeUnit</c>, because
/// they are passed to <c>ureldatefmt_format</c> as they are.
/// </summary>
internal enum RelativeUnit
{
    Year = 0,
    Month = 2,
    Week = 3,
    Day = 4,
    Hour = 5,
    Minute = 6,
    Second = 7,
}
