/*
 * Serves every app-facing interface from in-memory state, seeded once from a DemoScenario and a
 * DemoContent. Status, settings, devices, log and totals sit in fields guarded by one lock.
 * Readers take the current reference under that lock. Writers replace a whole value under the
 * lock, then raise the matching Changed event after releasing it. Actions change nothing outside
 * these fields: opening firewall settings only counts calls, and device edits can be made to fail
 * through FailSaves.
 */
using Evlebex.App.Model;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Protocol;

namespace Evlebex.App.Demo;

/// <summary>A model for a still surface: the exact scenario to draw, no file, no live
/// service, and the write hooks record the attempt.</summary>
public sealed class DemoDataSource : IAppStatusSource, IDeviceList, ILogSource, ISettingsModel, IDeviceActions, ILogActions
{
    private AppStatus _status;
    private AppSettings _settings;
    private IReadOnlyList<DeviceInfo> _devices;
    private IReadOnlyList<LogEntry> _log;
    private DailyTotals _today;
    private readonly object _lock = new();

    public DemoDataSource(DemoScenario scenario, DemoContent content, string? inputMethod = null, bool welcomeCompleted = true)
    {
        ArgumentNullException.ThrowIfNull(content);
        // NeedsPairing is the quiet case: no devices, an empty log, zero totals, a stopped
        // receiver and an unknown firewall state.
        bool quiet = scenario == DemoScenario.NeedsPairing;

        // The Waiting scenario still lists devices, but without hosts, so they show as not
        // connected.
        _devices = quiet ? Array.Empty<DeviceInfo>() : content.Devices(scenario != DemoScenario.Waiting);
        _log = quiet ? Array.Empty<LogEntry>() : content.Log();
        // The day comes from the content totals while all counts are zero.
        _today = quiet ? new DailyTotals(content.Totals().Day, 0, 0, 0) : content.Totals();

        _status = new AppStatus
        {
            ReceiverFailed = scenario == DemoScenario.ReceiverError,
            NetworkBlocked = scenario == DemoScenario.NetworkBlocked,
            Firewall = quiet ? FirewallState.Unknown : scenario == DemoScenario.NetworkBlocked ? FirewallState.Blocked : FirewallState.Allowed,
            Network = new NetworkStatus
            {
                Receiver = quiet ? ReceiverState.Stopped : scenario == DemoScenario.ReceiverError ? ReceiverState.Failed : ReceiverState.Listening,
                Port = quiet || scenario == DemoScenario.ReceiverError ? null : ProtocolInfo.DefaultPort,
                Addresses = DemoContent.Addresses,
                ServiceName = "Evlebex-3fa2",
                ComputerName = content.ComputerName,
                ReceiverShouldRun = scenario != DemoScenario.NeedsPairing,
            },
            InputMethod = inputMethod is null ? InputMethodInfo.Unknown : new InputMethodInfo("demo", inputMethod, false),
        };
        _settings = new AppSettings { Paused = scenario == DemoScenario.Paused, WelcomeCompleted = welcomeCompleted };
    }

    /// <summary>
    /// Writers here replace these fields rather than editing the objects in them, so a value
    /// already read is not altered by later writes through this class.
    /// </summary>
    AppStatus IAppStatusSource.Current => Read(ref _status);
    IReadOnlyList<DeviceInfo> IDeviceList.Devices => Read(ref _devices);
    IReadOnlyList<LogEntry> ILogSource.Entries => Read(ref _log);
    DailyTotals ILogSource.Today => Read(ref _today);
    AppSettings ISettingsModel.Current => Read(ref _settings);

    /// <summary>Replaces the status under the lock.</summary>
    public void UpdateStatus(Func<AppStatus, AppStatus> change)
    {
        ArgumentNullException.ThrowIfNull(change);
        lock (_lock) _status = change(_status);
        // The event is raised after the lock is released, so handlers that read state back do not
        // run inside it.
        _statusChanged?.Invoke(this, EventArgs.Empty);
    }

    event EventHandler IAppStatusSource.Changed { add => _statusChanged += value; remove => _statusChanged -= value; }
    event EventHandler IDeviceList.Changed { add => _devicesChanged += value; remove => _devicesChanged -= value; }
    event EventHandler ILogSource.Changed { add => _logChanged += value; remove => _logChanged -= value; }
    event EventHandler ISettingsModel.Changed { add => _settingsChanged += value; remove => _settingsChanged -= value; }
    /// <summary>
    /// Each interface event has its own delegate, so a change raises only the event of the model
    /// that changed.
    /// </summary>
    private EventHandler? _statusChanged, _devicesChanged, _logChanged, _settingsChanged;

    /// <summary>Clears the receiver failure, like a successful restart.</summary>
    Task IAppStatusSource.RestartReceiverAsync()
    {
        // Only the ReceiverFailed flag changes; Network.Receiver and Port keep the values they
        // had.
        lock (_lock) _status = _status with { ReceiverFailed = false };
        _statusChanged?.Invoke(this, EventArgs.Empty);
        return Task.CompletedTask;
    }

    public int FirewallSettingsOpened { get; private set; }
    /// <summary>
    /// FailSaves affects only SetEnabled and Remove; clearing the log and updating settings ignore
    /// it.
    /// </summary>
    public bool FailSaves { get; set; }

    void IAppStatusSource.OpenFirewallSettings() => FirewallSettingsOpened++;

    /// <summary>
    /// An unknown id leaves every device unchanged, yet the call still returns true and raises
    /// Changed.
    /// </summary>
    bool IDeviceActions.SetEnabled(string deviceId, bool enabled) => ChangeDevices(devices =>
        [.. devices.Select(device => device.Id == deviceId ? device with { Enabled = enabled } : device)]);

    bool IDeviceActions.Remove(string deviceId) => ChangeDevices(devices => [.. devices.Where(device => device.Id != deviceId)]);

    void ILogActions.Clear()
    {
        lock (_lock) _log = Array.Empty<LogEntry>();
        _logChanged?.Invoke(this, EventArgs.Empty);
    }

    void ISettingsModel.Update(Func<AppSettings, AppSettings> change)
    {
        ArgumentNullException.ThrowIfNull(change);
        lock (_lock) _settings = change(_settings);
        _settingsChanged?.Invoke(this, EventArgs.Empty);
    }

    private bool ChangeDevices(Func<IReadOnlyList<DeviceInfo>, IReadOnlyList<DeviceInfo>> change)
    {
        lock (_lock)
        {
            // A forced failure returns false before touching the list and raises no event.
            if (FailSaves) return false;
            _devices = change(_devices);
        }
        _devicesChanged?.Invoke(this, EventArgs.Empty);
        return true;
    }

    /// <summary>
    /// The lock makes each read see a complete assignment from a writer on another thread.
    /// </summary>
    private T Read<T>(ref T field)
    {
        lock (_lock) return field;
    }
}
