/*
 * Maps one overview state to its badge (symbol, fill, tint and whether it pulses) and to a
 * localized title and subtitle. TraySubtitle gives the tray menu a shorter sentence. For Paused it
 * uses a fixed tray text. For Ready and Waiting it gives either a no-device text or a plural
 * device count. Any other state reuses the window subtitle. TemplatePresetItem pairs a preset's id
 * and title with its check state and the command that applies it.
 */
using System.Windows.Input;
using Evlebex.App.Controls;
using Evlebex.App.Model;
using Evlebex.Localization;
using Wpf.Ui.Controls;
using Evlebex.AppModel;

namespace Evlebex.App.ViewModels;

/// <summary>The Overview tab's presentation of one <see cref="OverviewState"/> — its
/// badge symbol and colour, its sentence pair, and the tray menu's condensed version
/// of the same sentence.</summary>
/// <param name="Pulses">Whether the badge animates — only the waiting state does.</param>
public sealed record StatePresentation(
    OverviewState State,
    string Title,
    string Subtitle,
    SymbolRegular Symbol,
    bool Filled,
    BadgeTint Tint,
    bool Pulses)
{
    /// <summary>What the window and the tray show for <paramref name="state"/>.</summary>
    public static StatePresentation For(OverviewState state, int connectedCount, string hotkey)
    {
        // There are five explicit states, and the discard arm covers Ready and any other state.
        // Only the Paused subtitle is formatted with the hotkey, and only the discard arm
        // pluralizes by connectedCount. For example, a count of 1 and a count of 3 can pick
        // different sentence forms. Only Waiting has Pulses set to true. Both danger states use
        // BadgeTint.Danger but differ in symbol and fill.
        return state switch
        {
            OverviewState.ReceiverError => new StatePresentation(
                state,
                Strings.Get("overview.receiver_error"),
                Strings.Get("overview.evlebex_couldnt_start_listening_for_iphone"),
                SymbolRegular.ExclamationTriangle24,
                Filled: true,
                BadgeTint.Danger,
                Pulses: false),
            OverviewState.NetworkBlocked => new StatePresentation(
                state,
                Strings.Get("overview.local_network_blocked"),
                Strings.Get("overview.your_iphone_cant_find_this_mac_automatically"),
                SymbolRegular.ShieldQuestion24,
                Filled: false,
                BadgeTint.Danger,
                Pulses: false),
            OverviewState.NeedsPairing => new StatePresentation(
                state,
                Strings.Get("overview.pair_your_iphone"),
                Strings.Get("overview.scan_a_pairing_code_with_evlebex_for_iphone_to"),
                SymbolRegular.Person24,
                Filled: false,
                BadgeTint.Accent,
                Pulses: false),
            OverviewState.Paused => new StatePresentation(
                state,
                Strings.Get("log.paused"),
                Strings.Format("overview.new_scans_wait_on_your_iphone_until_you_resume", hotkey),
                SymbolRegular.Pause24,
                Filled: true,
                BadgeTint.Warning,
                Pulses: false),
            OverviewState.Waiting => new StatePresentation(
                state,
                Strings.Get("overview.waiting_for_iphone"),
                Strings.Get("overview.open_evlebex_on_your_iphone_on_the_same_wi_fi"),
                SymbolRegular.PersonAvailable24,
                Filled: false,
                BadgeTint.Secondary,
                Pulses: true),
            _ => new StatePresentation(
                state,
                Strings.Get("overview.ready"),
                Strings.Plural("overview.scans_from_devices_are_typed_into_the_app_in", connectedCount),
                SymbolRegular.PersonCheckmark24,
                Filled: false,
                BadgeTint.Accent,
                Pulses: false),
        };
    }

    /// <summary>The tray menu's own, shorter sentence.</summary>
    public string TraySubtitle(int connectedCount) => State switch
    {
        OverviewState.Paused => Strings.Get("tray.new_scans_wait_on_your_iphone"),
        OverviewState.Ready or OverviewState.Waiting =>
            connectedCount == 0
                ? Strings.Get("tray.no_iphone_connected_right_now")
                : Strings.Plural("tray.devices_connected", connectedCount),
        _ => Subtitle,
    };
}

/// <summary>One template preset offered in a menu, with its check state and the
/// command that applies it.</summary>
public sealed record TemplatePresetItem(
    string Id,
    string Title,
    bool IsChecked,
    ICommand Command)
{
    /// <summary>
    /// The title is returned so that a control showing the item as text displays the preset's name.
    /// </summary>
    public override string ToString() => Title;
}
