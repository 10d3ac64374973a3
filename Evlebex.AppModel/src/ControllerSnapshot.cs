using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Evlebex.AppModel.Platform;
using Evlebex.Core.App;
using Evlebex.Core.Collections;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;

namespace Evlebex.AppModel;

/// <summary>
/// Everything screens read. Being a <c>record</c> changed only with <c>with</c>
/// is the rule that nothing mutates it.
/// </summary>
public sealed record ControllerSnapshot : IEquatable<ControllerSnapshot>
{
    public required AppSettings Settings { get; init; }
    public required string ComputerName { get; init; }

    /// <summary>Shown verbatim in settings.</summary>
    public required string ServiceName { get; init; }

    public EquatableArray<DeviceSnapshot> Devices { get; init; } =
        EquatableArray.Create<DeviceSnapshot>();

    public EquatableArray<ConnectedHost> ConnectedHosts { get; init; } =
        EquatableArray.Create<ConnectedHost>();

    public ReceiverStatus Receiver { get; init; } = ReceiverStatus.Stopped;

    /// <summary>
    /// Advertising could not run while the receiver itself is up. A case on
    /// its own rather than a receiver state, because the port is still open.
    /// </summary>
    public bool AdvertisingBlocked { get; init; }

    public FirewallState Firewall { get; init; } = FirewallState.Unknown;

    public bool ShouldReceiverRun { get; init; }
    public bool HasUndeliveredRemovals { get; init; }

    /// <summary>
    /// Operational, shown on the network screen as a note.
    /// </summary>
    public EquatableArray<string> NetworkAddresses { get; init; } = EquatableArray.Create<string>();
    public bool NetworkHasNoLocalAddress { get; init; }

    public EquatableArray<LogEntry> RecentLog { get; init; } = EquatableArray.Create<LogEntry>();
    public required DailyTotals TodayTotals { get; init; }
    public CsvWriteResult CsvWriteResult { get; init; }
    public int CsvPendingRows { get; init; }
    public int CsvDroppedRows { get; init; }

    public PairingSession Pairing { get; init; }
    public bool IsPairingSheetPresented { get; init; }
    public ApprovalSnapshot Approval { get; init; }

    /// <summary>How many are waiting behind the one shown.</summary>
    public int QueuedApprovals { get; init; }

    public bool ShowsWelcome { get; init; }
    public WelcomeStep WelcomeStep { get; init; }
    public string? TryItCode { get; init; }

    public SidebarSection Section { get; init; }
    public SettingsTab SettingsTab { get; init; }

    public LoginItemState LoginItem { get; init; } = LoginItemState.Disabled;
    public LaunchLocation LaunchLocation { get; init; }

    public bool HotKeyAvailable { get; init; } = true;
    public InputMethodInfo InputMethod { get; init; } = InputMethodInfo.Unknown;
    public TrayFlash? TrayFlash { get; init; }

    public bool IsReady { get; init; }

    /// <summary>
    /// Connections not reaching the computer. Computed, not stored.
    /// </summary>
    public bool NetworkBlocked =>
        AdvertisingBlocked
        || Firewall == FirewallState.Blocked && ShouldReceiverRun;

    /// <summary>
    /// The one state the status card and the tray both speak about. Ordered
    /// by what the person can do about it: something broken first, then
    /// something to turn on, then something to scan, then actually working.
    /// </summary>
    public OverviewState Overview
    {
        get
        {
            // A failed receiver counts as an error only while it is meant to run, so a failure
            // left over after it was turned off does not outrank the other states.
            if (Receiver.State == ReceiverState.Failed && ShouldReceiverRun)
                return OverviewState.ReceiverError;
            // This is checked before the device count, so a blocked network shows even when
            // nothing is paired yet.
            if (NetworkBlocked) return OverviewState.NetworkBlocked;
            if (Devices.Count == 0) return OverviewState.NeedsPairing;
            if (Settings.Paused) return OverviewState.Paused;
            // Both paused and waiting need at least one paired device, since the empty case
            // returned above.
            return ConnectedHosts.Count == 0 ? OverviewState.Waiting : OverviewState.Ready;
        }
    }

    /// <summary>
    /// Grey versus orange is decided here and nowhere else, so the two
    /// places that show it cannot show it differently.
    /// </summary>
    public ReceiverIndicator ReceiverIndicator =>
        Receiver.State switch
        {
            ReceiverState.Listening =>
                NetworkBlocked ? ReceiverIndicator.RunningBlocked : ReceiverIndicator.Running,
            ReceiverState.Starting => ReceiverIndicator.Starting,
            ReceiverState.Failed => ReceiverIndicator.Error,
            _ => ReceiverIndicator.Off
        };

    /// <summary>
    /// Flash wins. Otherwise a broken receiver or a blocked network is an
    /// attention mark rather than the paused glyph, because it is the thing
    /// most likely to be why nothing is arriving.
    /// </summary>
    public TraySymbol TraySymbol =>
        TrayFlash switch
        {
            Evlebex.Core.App.TrayFlash.Typed => TraySymbol.Typed,
            Evlebex.Core.App.TrayFlash.Problem => TraySymbol.Problem,
            _ => Overview switch
            {
                OverviewState.ReceiverError or OverviewState.NetworkBlocked => TraySymbol.Attention,
                OverviewState.Paused => TraySymbol.Paused,
                _ => TraySymbol.Normal
            }
        };

    /// <summary>
    /// The order follows Devices. A device reached from several hosts still appears once, and
    /// paired devices with no host are left out.
    /// </summary>
    public IReadOnlyList<DeviceSnapshot> ConnectedDevices =>
        [.. Devices.Where(device => IsConnected(device.Id))];

    public bool IsConnected(string deviceId) =>
        ConnectedHosts.Any(connected => connected.DeviceId == deviceId);

    /// <summary>
    /// This returns the first matching host, or null when the device has no connection.
    /// </summary>
    public string? ConnectedHostOf(string deviceId) =>
        ConnectedHosts.FirstOrDefault(connected => connected.DeviceId == deviceId)?.Host;

    /// <summary>
    /// The record's generated ToString calls this. Returning true means members were written
    /// between the braces.
    /// </summary>
    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        // Deliberately tiny: a snapshot is big and shows up in every log line.
        builder.Append(System.Globalization.CultureInfo.InvariantCulture,
            $"Overview = {Overview}, Receiver = {Receiver.State}, Devices = {Devices.Count}, " +
            $"Connected = {ConnectedHosts.Count}, Log = {RecentLog.Count}");
        return true;
    }

    /// <summary>
    /// Areas that differ between two snapshots, for cheap redraws.
    /// </summary>
    [SuppressMessage("Maintainability", "MA0051:Method is too long",
        Justification = "One block per area.")]
    public static ModelAreas Diff(ControllerSnapshot before, ControllerSnapshot after)
    {
        // Each area starts clear and is only ever added to, so the result is the union of every
        // changed area.
        var areas = ModelAreas.None;
        Flag(ref areas, ModelAreas.Settings, before.Settings != after.Settings);
        // A change to pending removals redraws the device list even when the list itself is
        // unchanged.
        Flag(
            ref areas,
            ModelAreas.Devices,
            before.Devices != after.Devices
            || before.HasUndeliveredRemovals != after.HasUndeliveredRemovals);
        Flag(ref areas, ModelAreas.Connections,
             before.ConnectedHosts != after.ConnectedHosts);
        // Firewall and advertising changes live under Receiver because they change
        // ReceiverIndicator and NetworkBlocked, which this area shows.
        Flag(
            ref areas,
            ModelAreas.Receiver,
            before.Receiver != after.Receiver
            || before.AdvertisingBlocked != after.AdvertisingBlocked
            || before.Firewall != after.Firewall
            || before.ShouldReceiverRun != after.ShouldReceiverRun);
        // Only the addresses and the no-address flag count here. Reachability changes arrive
        // through the Receiver area.
        Flag(
            ref areas,
            ModelAreas.Network,
            before.NetworkAddresses != after.NetworkAddresses
            || before.NetworkHasNoLocalAddress != after.NetworkHasNoLocalAddress);
        // The totals and CSV counters share the Log area, so a pending or dropped row count change
        // alone still redraws it.
        Flag(
            ref areas,
            ModelAreas.Log,
            before.RecentLog != after.RecentLog
            || before.TodayTotals != after.TodayTotals
            || before.CsvWriteResult != after.CsvWriteResult
            || before.CsvPendingRows != after.CsvPendingRows
            || before.CsvDroppedRows != after.CsvDroppedRows);
        Flag(
            ref areas,
            ModelAreas.Pairing,
            before.Pairing != after.Pairing
            || before.IsPairingSheetPresented != after.IsPairingSheetPresented);
        // The queue count is compared as well, so the waiting number stays current while the shown
        // approval stays the same.
        Flag(
            ref areas,
            ModelAreas.Approval,
            before.Approval != after.Approval
            || before.QueuedApprovals != after.QueuedApprovals);
        Flag(
            ref areas,
            ModelAreas.Welcome,
            before.ShowsWelcome != after.ShowsWelcome
            || before.WelcomeStep != after.WelcomeStep
            || before.TryItCode != after.TryItCode);
        Flag(
            ref areas,
            ModelAreas.Navigation,
            before.Section != after.Section
            || before.SettingsTab != after.SettingsTab);
        Flag(
            ref areas,
            ModelAreas.System,
            before.LoginItem != after.LoginItem
            || before.LaunchLocation != after.LaunchLocation
            || before.HotKeyAvailable != after.HotKeyAvailable
            || before.InputMethod != after.InputMethod
            || before.IsReady != after.IsReady);
        // Only the flash is compared here. A change in the tray symbol that comes from Overview
        // shows up through the other areas.
        Flag(ref areas, ModelAreas.Tray, before.TrayFlash != after.TrayFlash);
        return areas;
    }

    /// <summary>
    /// If changed is false, areas is left as it was, so a later false never clears an earlier flag.
    /// </summary>
    private static void Flag(ref ModelAreas areas, ModelAreas area, bool changed)
    {
        if (changed) areas |= area;
    }
}

/// <summary>
/// What a host needs: the change's extent and both copies, without holding
/// the previous snapshot itself.
/// </summary>
public sealed class SnapshotChangedEventArgs(
    ControllerSnapshot previous, ControllerSnapshot current, ModelAreas areas) : EventArgs
{
    /// <summary>
    /// Both snapshots are handed over, so a handler can compare details beyond the area flags
    /// without keeping its own copy.
    /// </summary>
    public ControllerSnapshot Previous { get; } = previous;
    public ControllerSnapshot Current { get; } = current;
    public ModelAreas Areas { get; } = areas;
}
