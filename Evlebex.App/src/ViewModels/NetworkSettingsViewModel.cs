/*
 * Shows the network receiver and firewall state as localized texts and status tints for a settings
 * section, all read from AppModel.Status on each access. Restart is enabled only while the network
 * status says the receiver should run, and Reread re-checks that after the base section has
 * refreshed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Localization;
using Evlebex.App.Controls;

namespace Evlebex.App.ViewModels;

public sealed class NetworkSettingsViewModel : SettingsSectionViewModel
{
    private readonly RelayCommand _restart;

    public NetworkSettingsViewModel(AppModel model)
        : base(model)
    {
        // Restart is allowed only while ReceiverShouldRun is true; the command is re-queried in
        // Reread.
        _restart = new RelayCommand(() => Model.RestartReceiverAsync(), () => Model.Status.Network.ReceiverShouldRun);
        OpenFirewall = new RelayCommand(Model.OpenFirewallSettings);
    }

    public ICommand OpenFirewall { get; }
    public ICommand Restart => _restart;

    /// <summary>
    /// A listening receiver shows a different text when the local network is blocked; any state
    /// other than listening, starting or failed shows the off text.
    /// </summary>
    public string ReceiverStatus => Network.Receiver switch
    {
        ReceiverState.Listening => Strings.Get(Model.Status.NetworkBlocked
            ? "network.running_local_network_blocked" : "network.running"),
        ReceiverState.Starting => Strings.Get("network.starting"),
        ReceiverState.Failed => Strings.Get("log.error"),
        _ => Strings.Get("network.off_starts_when_you_pair_an_iphone"),
    };

    /// <summary>
    /// The tint follows the same cases as ReceiverStatus, so a listening receiver on a blocked
    /// network shows Warning instead of Success.
    /// </summary>
    public DotTint ReceiverTint => Network.Receiver switch
    {
        ReceiverState.Listening => Model.Status.NetworkBlocked ? DotTint.Warning : DotTint.Success,
        ReceiverState.Starting => DotTint.Warning,
        ReceiverState.Failed => DotTint.Danger,
        _ => DotTint.Neutral,
    };

    public IReadOnlyList<string> Addresses => Network.Addresses;
    public bool HasAddresses => Network.Addresses.Count > 0;

    public string NoAddressText => Strings.Get(Network.OnlyNonLocalAddresses
        ? "network.no_local_ip_address" : "network.no_network");

    public string NoLocalNote => Strings.Get("network.this_network_gives_this_mac_no_local_ip_address");

    /// <summary>
    /// The note shows only when no address is listed and the status reports that the machine has
    /// non-local addresses only.
    /// </summary>
    public bool ShowsNoLocalNote => !HasAddresses && Network.OnlyNonLocalAddresses;

    /// <summary>
    /// Invariant formatting keeps the port free of group separators, so 5000 never shows as
    /// "5,000"; a missing port shows a dash.
    /// </summary>
    public string Port => Network.Port is { } port
        ? port.ToString(CultureInfo.InvariantCulture) : "—";

    public string ServiceName => Network.ServiceName;
    public string ComputerName => Network.ComputerName;

    /// <summary>
    /// Any firewall state other than allowed or blocked shows the unknown text.
    /// </summary>
    public string FirewallStatus => Strings.Get(Model.Status.Firewall switch
    {
        FirewallState.Allowed => "network.firewall_allowed",
        FirewallState.Blocked => "network.firewall_not_allowed",
        _ => "network.firewall_unknown",
    });

    public DotTint FirewallTint => Model.Status.Firewall switch
    {
        FirewallState.Allowed => DotTint.Success,
        FirewallState.Blocked => DotTint.Danger,
        _ => DotTint.Neutral,
    };

    public string ReceiverText => Strings.Get("network.receiver");
    public string FirewallText => Strings.Get("network.firewall");
    public string OpenFirewallText => Strings.Get("overview.open_local_network_settings");
    public string AddressesText => Strings.Get("network.addresses");
    public string PortText => Strings.Get("network.port");
    public string ServiceNameText => Strings.Get("network.bonjour_name");
    public string ComputerNameText => Strings.Get("network.computer_name");
    public string NamesNote => Strings.Get("network.your_iphone_finds_this_mac_by_its_bonjour_name");
    public string RestartText => Strings.Get("overview.restart_receiver");
    public string RestartNote => Strings.Get("network.the_receiver_runs_while_an_iphone_is_paired_or_a");

    /// <summary>
    /// The status is fetched again on each access, so every property reflects the model's latest
    /// status.
    /// </summary>
    private NetworkStatus Network => Model.Status.Network;

    protected override void Reread()
    {
        base.Reread();
        // The base refresh runs first, then the Restart command re-reads ReceiverShouldRun so its
        // enabled state matches the new status.
        _restart.NotifyCanExecuteChanged();
    }
}
