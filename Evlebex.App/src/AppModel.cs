using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Log;
using Evlebex.Core.Settings;
using Evlebex.AppModel;

namespace Evlebex.App;

/// <summary>
/// The state of the running app. It reads status, settings, devices and the
/// scan log from their sources. When any source changes, it re-reads all of
/// them on the UI thread and raises <see cref="Changed"/>.
/// </summary>
public sealed class AppModel : IDisposable
{
    private readonly IAppStatusSource _status;
    private readonly IDeviceList _devices;
    private readonly ILogSource _log;
    private readonly ISettingsModel _settings;
    private readonly IUiDispatcher _dispatcher;
    private bool _disposed;

    public AppModel(
        IAppStatusSource status,
        IDeviceList devices,
        ILogSource log,
        ISettingsModel settings,
        IUiDispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(status);
        ArgumentNullException.ThrowIfNull(devices);
        ArgumentNullException.ThrowIfNull(log);
        ArgumentNullException.ThrowIfNull(settings);
        ArgumentNullException.ThrowIfNull(dispatcher);
        _status = status;
        _devices = devices;
        _log = log;
        _settings = settings;
        _dispatcher = dispatcher;
        // Read before subscribing, so the properties hold real state before any Changed can fire.
        Read();
        // Every source shares one handler, because any change re-reads all four sources together.
        _status.Changed += OnSourceChanged;
        _devices.Changed += OnSourceChanged;
        _log.Changed += OnSourceChanged;
        _settings.Changed += OnSourceChanged;
    }

    /// <summary>Current snapshot; every change re-reads all state and raises <see cref="Changed"/>.</summary>
    public AppStatus Status { get; private set; } = new();

    /// <summary>
    /// Raised on the UI thread after a re-read, never for a change that arrives after Dispose.
    /// </summary>
    public event EventHandler? Changed;

    /// <summary>The current settings.</summary>
    public AppSettings Settings { get; private set; } = new();

    /// <summary>The paired devices.</summary>
    public IReadOnlyList<DeviceInfo> Devices { get; private set; } = Array.Empty<DeviceInfo>();

    /// <summary>The currently connected subset of <see cref="Devices"/>, in the same order.</summary>
    public IReadOnlyList<DeviceInfo> Connected { get; private set; } = Array.Empty<DeviceInfo>();

    /// <summary>The scan log entries.</summary>
    public IReadOnlyList<LogEntry> Log { get; private set; } = Array.Empty<LogEntry>();

    /// <summary>Today's totals from the log.</summary>
    public DailyTotals Today { get; private set; } = new(string.Empty, 0, 0, 0);

    /// <summary>The Overview state, resolved from <see cref="Status"/>, the pause flag, and the device counts.</summary>
    public OverviewState State { get; private set; }

    /// <summary>Edit-mutate-save the shared settings.</summary>
    public void UpdateSettings(Func<AppSettings, AppSettings> change)
    {
        ArgumentNullException.ThrowIfNull(change);
        _settings.Update(change);
    }

    /// <summary>Pause or resume; nothing is saved when the flag already matches.</summary>
    public void SetPaused(bool paused)
    {
        // Skipping an equal flag avoids a save and the Changed round trip it would cause.
        if (Settings.Paused != paused)
        {
            _settings.Update(settings => settings with { Paused = paused });
        }
    }

    /// <summary>Replace the template with the one for the named after-scan preset.</summary>
    public void SetAfterScan(AfterScanPreset preset)
        => _settings.Update(settings => settings with { Template = AppSettings.TemplateFor(preset) });

    /// <summary>Restart the receiver through the status source.</summary>
    public Task RestartReceiverAsync() => _status.RestartReceiverAsync();

    /// <summary>Open the firewall settings through the status source.</summary>
    public void OpenFirewallSettings() => _status.OpenFirewallSettings();

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }
        _disposed = true;
        // Unsubscribing lets the sources drop this model; the flag makes a second Dispose do
        // nothing.
        _status.Changed -= OnSourceChanged;
        _devices.Changed -= OnSourceChanged;
        _log.Changed -= OnSourceChanged;
        _settings.Changed -= OnSourceChanged;
    }

    /// <summary>
    /// Sources may raise Changed on any thread; the re-read and the event must run on the UI
    /// thread.
    /// </summary>
    private void OnSourceChanged(object? sender, EventArgs e)
    {
        if (_dispatcher.CheckAccess())
        {
            Refresh();
        }
        else
        {
            _dispatcher.Post(Refresh);
        }
    }

    private void Refresh()
    {
        // A Refresh posted before Dispose can still run after it; this check drops it.
        if (_disposed)
        {
            return;
        }
        Read();
        Changed?.Invoke(this, EventArgs.Empty);
    }

    private void Read()
    {
        Status = _status.Current;
        Settings = _settings.Current;
        Devices = _devices.Devices;
        // Copied into a new list so Connected keeps the order of Devices and stays fixed until the
        // next re-read.
        Connected = [.. Devices.Where(device => device.IsConnected)];
        Log = _log.Entries;
        Today = _log.Today;
        // Resolved last, because it depends on the Status, Settings and counts read above.
        State = OverviewStates.Resolve(Status, Settings.Paused, Devices.Count, Connected.Count);
    }
}
