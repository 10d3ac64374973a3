using System.Collections.Generic;
using System.Globalization;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// The app's alerts, with their copy.
/// </summary>
public static class AppAlerts
{
    /// <summary>"OK only".</summary>
    static AlertButton Ok() =>
        new(Strings.Get("alert.ok"), IsDefault: true, IsCancel: true);

    /// <summary>
    /// Cancel is both default and cancel answer, so Enter and Escape both back out of a destructive
    /// confirmation.
    /// </summary>
    static AlertButton Cancel() =>
        new(Strings.Get("alert.cancel"), IsDefault: true, IsCancel: true);

    /// <summary>
    /// Try again is the default; neither button is the cancel answer, so Escape cannot pick one
    /// silently.
    /// </summary>
    static IReadOnlyList<AlertButton> TryAgainOrQuit() =>
    [
        new(Strings.Get("alert.try_again"), true, false),
        new(Strings.Get("alert.quit_evlebex"), false, false),
    ];

    /// <summary>"Couldn't save the change".</summary>
    public static AlertSpec SaveFailed() => new(
        Strings.Get("alert.couldnt_save_the_change"),
        Strings.Get("alert.evlebex_couldnt_update_its_keychain_item_make"),
        AlertStyle.Warning,
        [Ok()]);

    /// <summary>Remove device: the remove button, then Cancel.</summary>
    public static AlertSpec RemoveDevice(DeviceInfo device) => new(
        Strings.Format("devices.remove_confirm_title", DeviceText.Title(device)),
        Strings.Get("devices.the_iphone_can_no_longer_send_scans_to_this_mac"),
        AlertStyle.Warning,
        [new AlertButton(Strings.Get("devices.remove"), IsDefault: false, IsCancel: false),
         Cancel()]);

    /// <summary>Clear log: the confirm button, then Cancel.</summary>
    public static AlertSpec ClearLog() => new(
        Strings.Get("log.clear_the_log"),
        Strings.Get("log.this_removes_the_scans_listed_in_evlebex_csv"),
        AlertStyle.Warning,
        [new AlertButton(Strings.Get("log.clear_log_confirm"), false, false), Cancel()]);

    /// <summary>"Open at login" failed.</summary>
    public static AlertSpec StartupFailed() => new(
        Strings.Get("alert.couldnt_change_the_login_item"),
        Strings.Get("alert.allow_evlebex_in_login_items_settings_then_try"),
        AlertStyle.Warning,
        [new AlertButton(Strings.Get("alert.open_login_items_settings"), true, false),
         new AlertButton(Strings.Get("alert.cancel"), IsDefault: false, IsCancel: true)]);

    /// <summary>The first Close: Evlebex keeps running after its window closes.</summary>
    /// <remarks>
    /// Three buttons: OK as the default and cancel answer, then the taskbar settings,
    /// then Quit.
    /// </remarks>
    public static AlertSpec FirstClose() => new(
        Strings.Get("alert.evlebex_keeps_running_in_the_menu_bar"),
        Strings.Get("alert.scans_from_your_iphone_are_still_typed_click_the"),
        AlertStyle.Information,
        [Ok(),
         new AlertButton(Strings.Get("alert.open_taskbar_settings"), false, false),
         new AlertButton(Strings.Get("alert.quit_evlebex"), false, false)]);

    /// <summary>
    /// Negative codes are shown as their unsigned 32-bit bit pattern in eight hex digits, for
    /// example -1 becomes 0xFFFFFFFF; zero and positive codes stay decimal.
    /// </summary>
    static string ErrorText(int code) => code < 0
        ? "0x" + ((uint)code).ToString("X8", CultureInfo.InvariantCulture)
        : code.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// The secure record could not be read; the body carries the error code, negative codes
    /// in hexadecimal.
    /// </summary>
    public static AlertSpec PairingKeyUnreadable(int errorCode) => new(
        Strings.Get("alert.evlebex_cant_read_its_keychain_item"),
        Strings.Format("alert.evlebex_keeps_its_pairing_key_in_your_login", ErrorText(errorCode)),
        AlertStyle.Critical,
        TryAgainOrQuit());

    /// <summary>The scan history could not be opened at startup.</summary>
    public static AlertSpec ScanHistoryUnavailable() => new(
        Strings.Get("alert.evlebex_cant_open_its_scan_history"),
        Strings.Get("alert.evlebex_needs_its_data_folder_to_make_sure_no"),
        AlertStyle.Critical,
        TryAgainOrQuit());

    /// <summary>Export failed: the system message is quoted as the body.</summary>
    public static AlertSpec ExportFailed(string systemMessage) => new(
        Strings.Get("log.export_failed"),
        systemMessage,
        AlertStyle.Warning,
        [Ok()]);
}
