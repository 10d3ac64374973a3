/*
 * Turns an alert request into the title, message, style and buttons to display, and keeps the
 * request's own choices beside them. The window can then map its result back to an answer. The
 * request's kind picks the spec, and two kinds share the portable-location warning.
 */
using Evlebex.App.Model;
using Evlebex.AppModel.Platform;
using Evlebex.Localization;

namespace Evlebex.App.Live;

// Kept apart from the alert window so the text evaluation stays testable without instantiating a
// WPF window.
internal sealed record AlertContent(AlertSpec Spec, IReadOnlyList<AlertChoice> Answers)
{
    internal static AlertContent For(AlertRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);
        // Any kind not listed here throws ArgumentOutOfRangeException, so a new AlertKind needs
        // its own case.
        var spec = request.Kind switch
        {
            AlertKind.StorageUnreadable => ViewModels.AppAlerts.PairingKeyUnreadable(request.ErrorCode),
            AlertKind.LedgerUnavailable => ViewModels.AppAlerts.ScanHistoryUnavailable(),
            AlertKind.SaveFailed => ViewModels.AppAlerts.SaveFailed(),
            AlertKind.LoginItemUnsuitableLocation or AlertKind.LocationAdvisory => Portable(),
            AlertKind.LoginItemFailed => ViewModels.AppAlerts.StartupFailed(),
            AlertKind.CloseNotice => CloseNotice(),
            _ => throw new ArgumentOutOfRangeException(nameof(request)),
        };
        // The answers come from the request as given, not from the spec's buttons, and the two
        // lists are never checked against each other.
        return new AlertContent(spec, request.Choices);
    }

    /// <summary>
    /// OK is both the default and the cancel button, and Quit is neither.
    /// </summary>
    private static AlertSpec CloseNotice() => new(
        Strings.Get("alert.evlebex_keeps_running_in_the_menu_bar"),
        Strings.Get("alert.scans_from_your_iphone_are_still_typed_click_the"),
        AlertStyle.Information,
        [
            new AlertButton(Strings.Get("alert.ok"), IsDefault: true, IsCancel: true),
            new AlertButton(Strings.Get("alert.quit_evlebex"), IsDefault: false, IsCancel: false),
        ]);

    private static AlertSpec Portable() => new(
        Strings.Get("alert.portable_title"),
        Strings.Get("alert.portable_message"),
        AlertStyle.Warning,
        [new AlertButton(Strings.Get("alert.ok"), IsDefault: true, IsCancel: true)]);
}
