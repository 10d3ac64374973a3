using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evlebex.App.Model;
using Evlebex.AppModel;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using PairingPhase = Evlebex.App.Model.PairingPhase;

namespace Evlebex.App.Live;

/// <summary>
/// The live application models, all reading one controller snapshot and all acting by calling it.
/// Every read takes the current snapshot, so no model holds a stale view of the truth.
/// </summary>
/// <remarks>
/// One class rather than one file per adapter, because the four of them share a single controller and
/// share its refresh event; splitting them apart would hide that they must never disagree with each
/// other for a frame.
/// </remarks>
internal sealed class ControllerModelSource
    : IAppStatusSource, IDeviceList, ILogSource, ISettingsModel, IDisposable {
    private readonly ReceiverController _controller;
    private readonly Action<string> _openLink;
    private EventHandler? _statusChanged;
    private EventHandler? _devicesChanged;
    private EventHandler? _logChanged;
    private EventHandler? _settingsChanged;
    private bool _disposed;

    /// <summary>Construct from a running controller.</summary>
    /// <param name="controller">The running controller. Must not be null.</param>
    /// <param name="openLink">Opens a settings deep link.</param>
    public ControllerModelSource(ReceiverController controller, Action<string> openLink)
    {
        ArgumentNullException.ThrowIfNull(controller);
        ArgumentNullException.ThrowIfNull(openLink);
        _controller = controller;
        _openLink = openLink;
        _controller.Changed += OnControllerChanged;
    }

    AppStatus IAppStatusSource.Current {
        get {
            ControllerSnapshot snapshot = _controller.Snapshot;
            return new AppStatus
            {
                ReceiverFailed = snapshot.Receiver.State == Evlebex.AppModel.ReceiverState.Failed && snapshot.ShouldReceiverRun,
                NetworkBlocked = snapshot.NetworkBlocked,
                InputMethod = snapshot.InputMethod,
                Firewall = Firewall(snapshot.Firewall),
                Network = new NetworkStatus
                {
                    Receiver = Receiver(snapshot.Receiver.State),
                    Port = snapshot.Receiver.IsListening ? snapshot.Receiver.Port : null,
                    Addresses = new List<string>(snapshot.NetworkAddresses),
                    OnlyNonLocalAddresses = snapshot.NetworkHasNoLocalAddress,
                    ServiceName = snapshot.ServiceName,
                    ComputerName = snapshot.ComputerName,
                    ReceiverShouldRun = snapshot.ShouldReceiverRun,
                },
                HotkeyAvailable = snapshot.HotKeyAvailable,
                CsvWrite = snapshot.CsvWriteResult,
            };
        }
    }

    /// <summary>
    /// Read from the current snapshot on every access, like every other member, so no model holds
    /// settings older than the controller's.
    /// </summary>
    AppSettings ISettingsModel.Current => _controller.Snapshot.Settings;

    IReadOnlyList<DeviceInfo> IDeviceList.Devices {
        get {
            ControllerSnapshot snapshot = _controller.Snapshot;
            // Built fresh on every read, one row per device in snapshot order; an empty device set
            // gives an empty list, never null.
            List<DeviceInfo> rows = [];
            foreach (Evlebex.AppModel.DeviceSnapshot device in snapshot.Devices)
                rows.Add(new DeviceInfo(
                    device.Id,
                    device.Name,
                    snapshot.IsConnected(device.Id),
                    device.Enabled,
                    device.PairedAt,
                    device.LastSeenAt,
                    device.Platform,
                    device.AppVersion,
                    snapshot.ConnectedHostOf(device.Id)));
            return rows;
        }
    }

    IReadOnlyList<LogEntry> ILogSource.Entries => _controller.Snapshot.RecentLog;

    DailyTotals ILogSource.Today => _controller.Snapshot.TodayTotals;

    /// <summary>
    /// Each interface gets its own handler field, so a subscriber to one model is raised only for
    /// the areas that model shows.
    /// </summary>
    event EventHandler? IAppStatusSource.Changed { add => _statusChanged += value; remove => _statusChanged -= value; }

    event EventHandler? IDeviceList.Changed { add => _devicesChanged += value; remove => _devicesChanged -= value; }

    event EventHandler? ILogSource.Changed { add => _logChanged += value; remove => _logChanged -= value; }

    event EventHandler? ISettingsModel.Changed { add => _settingsChanged += value; remove => _settingsChanged -= value; }

    Task IAppStatusSource.RestartReceiverAsync() => _controller.RestartReceiverAsync();

    /// <summary>
    /// The firewall page is opened through the injected link opener, never directly, so this class
    /// makes no platform call of its own.
    /// </summary>
    void IAppStatusSource.OpenFirewallSettings() => _openLink("windowsdefender://network/");

    void ISettingsModel.Update(Func<AppSettings, AppSettings> change)
    {
        // Read before the update, because the update can end the welcome and the check below needs
        // the state from before it.
        bool showsWelcome = _controller.Snapshot.ShowsWelcome;
        _controller.UpdateSettings(change);

        // The first window's own apply ends welcome exactly as the Welcome button does.
        if (showsWelcome && _controller.Snapshot.Settings.WelcomeCompleted)
            _controller.FinishWelcome(false);
    }

    public void Dispose()
    {
        // Dispose may run more than once; only the first call unsubscribes.
        if (_disposed)
            return;
        _disposed = true;
        _controller.Changed -= OnControllerChanged;
    }

    private static Evlebex.App.Model.ReceiverState Receiver(Evlebex.AppModel.ReceiverState state)
    {
        return state switch
        {
            Evlebex.AppModel.ReceiverState.Starting => Evlebex.App.Model.ReceiverState.Starting,
            Evlebex.AppModel.ReceiverState.Listening => Evlebex.App.Model.ReceiverState.Listening,
            Evlebex.AppModel.ReceiverState.Failed => Evlebex.App.Model.ReceiverState.Failed,
            _ => Evlebex.App.Model.ReceiverState.Stopped,
        };
    }

    private static Evlebex.App.Model.FirewallState Firewall(Evlebex.AppModel.Platform.FirewallState state)
    {
        return state switch
        {
            Evlebex.AppModel.Platform.FirewallState.Allowed => Evlebex.App.Model.FirewallState.Allowed,
            Evlebex.AppModel.Platform.FirewallState.Blocked => Evlebex.App.Model.FirewallState.Blocked,
            _ => Evlebex.App.Model.FirewallState.Unknown,
        };
    }

    // The areas say which model can have changed; a model with no matching area is left alone.
    private void OnControllerChanged(object? sender, SnapshotChangedEventArgs e)
    {
        ModelAreas areas = e.Areas;
        // Status is also raised when only the CSV write result changed, since no area flag covers
        // it.
        if ((areas & (ModelAreas.Receiver | ModelAreas.Network | ModelAreas.System)) != 0
            || e.Previous.CsvWriteResult != e.Current.CsvWriteResult)
            _statusChanged?.Invoke(this, EventArgs.Empty);

        if ((areas & (ModelAreas.Devices | ModelAreas.Connections)) != 0)
            _devicesChanged?.Invoke(this, EventArgs.Empty);

        if ((areas & ModelAreas.Log) != 0)
            _logChanged?.Invoke(this, EventArgs.Empty);

        if ((areas & ModelAreas.Settings) != 0)
            _settingsChanged?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>The controller's pairing sessions as IPairingService.</summary>
/// <param name="controller">The running controller.</param>
/// <param name="log">Records a pairing start that failed.</param>
internal sealed class ControllerPairingService(ReceiverController controller, Evlebex.AppModel.Platform.IDiagnosticLog log) : IPairingService, IDisposable
{
    private readonly ReceiverController _controller = controller ?? throw new ArgumentNullException(nameof(controller));
    private readonly Evlebex.AppModel.Platform.IDiagnosticLog _log = log ?? throw new ArgumentNullException(nameof(log));
    private ControllerPairingSession? _session;

    /// <summary>
    /// Replaces any earlier session, so at most one session listens to the controller at a time.
    /// </summary>
    public IPairingSession Begin()
    {
        // The old session is disposed first so it stops following the controller before the new
        // one reads the snapshot.
        _session?.Dispose();
        ControllerPairingSession session = _session = new ControllerPairingSession(_controller);
        // Started without awaiting: the window gets the session at once and follows progress
        // through the snapshot.
        _ = StartAsync();
        return session;
    }

    // Closing the sheet. The session stays paired when it finished, but its presentation ends either
    // way, so the controller is told the sheet was dismissed.
    public void End()
    {
        _session?.Dispose();
        _session = null;
        // Told even when no session was open, so the controller's presented state always ends with
        // the sheet.
        _controller.PairingSheetDismissed();
    }

    /// <summary>
    /// Disposes only the session; it does not tell the controller the sheet was dismissed.
    /// </summary>
    public void Dispose() => _session?.Dispose();

    // Failure is already a terminal phase on the snapshot; this only keeps an unobserved task from
    // going unobserved and records what happened.
    private async Task StartAsync()
    {
        try
        {
            await _controller.StartPairingAsync();
        }
        catch (Exception exception) when (exception is not OutOfMemoryException and not AccessViolationException)
        {
            // The inner exception's HResult is preferred, since a wrapping exception's code
            // usually says less about the cause.
            _log.Record(Evlebex.AppModel.Platform.DiagnosticEvent.PairingStartFailed, (exception.InnerException ?? exception).HResult);
        }
    }
}

/// <summary>
/// One window's view of the active session, refreshed from the controller's snapshot whenever the
/// pairing area changes.
/// </summary>
internal sealed class ControllerPairingSession : Evlebex.App.Mvvm.ObservableObject, IPairingSession
{
    private readonly ReceiverController _controller;
    private PairingPhase _phase;
    private string? _pairedDeviceName;
    private string? _link;
    private DateTimeOffset? _expiresAt;
    private Evlebex.Core.Collections.EquatableArray<string> _hosts;
    private ushort _port;
    private bool _disposed;

    public ControllerPairingSession(ReceiverController controller)
    {
        ArgumentNullException.ThrowIfNull(controller);
        _controller = controller;
        // Read before subscribing, so the session has a full state before any change can reach it.
        Read(controller.Snapshot.Pairing);
        _controller.Changed += OnControllerChanged;
    }

    public PairingPhase Phase => _phase;

    public string? PairedDeviceName => _pairedDeviceName;

    public string? Link => _link;

    public DateTimeOffset? ExpiresAt => _expiresAt;

    public IReadOnlyList<string> Hosts => _hosts;

    public ushort Port => _port;

    public void Regenerate() => _controller.RegeneratePairingCode();

    internal static PairingPhase PhaseOf(Evlebex.AppModel.PairingPhase phase) => phase switch
    {
        Evlebex.AppModel.PairingPhase.Preparing => PairingPhase.Preparing,
        Evlebex.AppModel.PairingPhase.ShowingCode => PairingPhase.ShowingCode,
        Evlebex.AppModel.PairingPhase.WaitingForApproval => PairingPhase.WaitingForApproval,
        Evlebex.AppModel.PairingPhase.Paired => PairingPhase.Paired,
        Evlebex.AppModel.PairingPhase.Declined => PairingPhase.Declined,
        Evlebex.AppModel.PairingPhase.Expired => PairingPhase.Expired,
        Evlebex.AppModel.PairingPhase.Failed => PairingPhase.Failed,
        Evlebex.AppModel.PairingPhase.SaveFailed => PairingPhase.SaveFailed,
        _ => throw new ArgumentOutOfRangeException(nameof(phase)),
    };

    public void Dispose()
    {
        if (_disposed)
            return;
        _disposed = true;
        _controller.Changed -= OnControllerChanged;
    }

    private void OnControllerChanged(object? sender, SnapshotChangedEventArgs e)
    {
        if ((e.Areas & ModelAreas.Pairing) != 0)
            Refresh();
    }

    private void Refresh()
    {
        if (Read(_controller.Snapshot.Pairing))
            OnPropertyChanged(string.Empty);
    }

    // False when nothing a window can show has changed, so a re-presented window does not re-render
    // for nothing.
    private bool Read(PairingSession? session)
    {
        // No session yet reads as Preparing with no hosts and port 0.
        PairingPhase phase = session is null ? PairingPhase.Preparing : PhaseOf(session.Phase);
        Evlebex.Core.Collections.EquatableArray<string> hosts = session?.Hosts ?? default;
        ushort port = session?.Port ?? 0;
        // Compares against the previous values, so a change in another part of the pairing area
        // raises nothing.
        if (phase == _phase
            && session?.PairedDeviceName == _pairedDeviceName
            && session?.Link == _link
            && session?.ExpiresAt == _expiresAt
            && hosts == _hosts
            && port == _port)
            return false;

        _phase = phase;
        _pairedDeviceName = session?.PairedDeviceName;
        _link = session?.Link;
        _expiresAt = session?.ExpiresAt;
        _hosts = hosts;
        _port = port;
        return true;
    }
}

/// <summary>
/// The window's Copy Link as the controller's: the link argument is only checked, and the copy is
/// always of the session the controller presents. Returns whether the copy was made.
/// </summary>
internal sealed class ControllerPairingLinkClipboard(ReceiverController controller)
    : Evlebex.App.Model.IPairingLinkClipboard
{
    private readonly ReceiverController _controller = controller;

    public bool Copy(string link)
    {
        // Rejects a null or empty link even though the copied text comes from the controller, not
        // from this argument.
        ArgumentException.ThrowIfNullOrEmpty(link);
        return _controller.CopyPairingLink();
    }

    /// <summary>
    /// Left empty: the controller owns what was copied.
    /// </summary>
    public void ClearIfUnchanged()
    {
    }
}

/// <summary>Enabling, disabling and removing a device, one controller call each.</summary>
/// <param name="controller">The running controller.</param>
internal sealed class ControllerDeviceActions(ReceiverController controller) : IDeviceActions
{
    private readonly ReceiverController _controller = controller;

    public bool SetEnabled(string deviceId, bool enabled)
    {
        // Always reports success; the controller call's outcome is not reported back to the
        // caller.
        _controller.SetDeviceEnabled(deviceId, enabled);
        return true;
    }

    public bool Remove(string deviceId)
    {
        _controller.RemoveDevice(deviceId);
        return true;
    }
}

/// <summary>Clearing the activity log.</summary>
/// <param name="controller">The running controller.</param>
internal sealed class ControllerLogActions(ReceiverController controller) : ILogActions
{
    private readonly ReceiverController _controller = controller;

    public void Clear() => _controller.ClearLog();
}

/// <summary>
/// Launch at login, as the controller reports and sets it. Approval and corruption are the
/// controller's states.
/// </summary>
/// <param name="controller">The running controller.</param>
/// <param name="openLink">Opens a ms-settings link.</param>
internal sealed class ControllerStartupEntry(ReceiverController controller, Action<string> openLink) : IStartupEntry
{
    private readonly ReceiverController _controller = controller;
    private readonly Action<string> _openLink = openLink;

    /// <summary>
    /// Unavailable reads as Unavailable; any other unlisted state reads as Off only while the app runs
    /// from its regular location.
    /// </summary>
    public StartupState State => _controller.Snapshot.LoginItem switch
    {
        Evlebex.AppModel.Platform.LoginItemState.Enabled => StartupState.Enabled,
        Evlebex.AppModel.Platform.LoginItemState.RequiresApproval => StartupState.RequiresApproval,
        Evlebex.AppModel.Platform.LoginItemState.Unavailable => StartupState.Unavailable,
        _ => _controller.Snapshot.LaunchLocation == Evlebex.AppModel.Platform.LaunchLocation.Normal
            ? StartupState.Off
            : StartupState.Unavailable,
    };

    public bool TrySet(bool enabled)
    {
        // Always returns true; the resulting state is read back through State.
        _controller.SetLaunchAtLogin(enabled);
        return true;
    }

    // The startup-apps page, the place Windows approves and names the entry.
    public void OpenSettings() => _openLink("ms-settings:startupapps");
}

/// <summary>
/// The demo field's typed text as ITryIt. The controller owns the text and allows typing into this
/// app only while the field is focused.
/// </summary>
internal sealed class ControllerTryIt : ITryIt, IDisposable
{
    private readonly ReceiverController _controller;

    /// <param name="controller">The running controller.</param>
    public ControllerTryIt(ReceiverController controller)
    {
        ArgumentNullException.ThrowIfNull(controller);
        _controller = controller;
        _controller.Changed += OnChanged;
    }

    public event EventHandler? Changed;

    public string? TypedCode => _controller.Snapshot.TryItCode;

    /// <summary>
    /// Typing into this app is allowed only while the demo field has focus; losing focus withdraws
    /// it.
    /// </summary>
    public void SetFieldFocused(bool focused) => _controller.SetSelfTargetAllowed(focused);

    public void Dispose() => _controller.Changed -= OnChanged;

    private void OnChanged(object? sender, SnapshotChangedEventArgs e)
    {
        // Raised only when the typed code changed, not on every controller refresh.
        if (e.Previous.TryItCode != e.Current.TryItCode)
            Changed?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>Previews a sound style through the controller.</summary>
/// <param name="controller">The running controller.</param>
internal sealed class ControllerSoundPlayer(ReceiverController controller) : Evlebex.Core.App.ISoundPlayer
{
    private readonly ReceiverController _controller = controller;

    public void Play(Evlebex.Core.App.SoundCue cue, SoundStyle style)
    {
        // Only the typed cue, the sample the settings play, is previewed; every other cue is ignored here.
        if (cue == Evlebex.Core.App.SoundCue.Typed)
            _controller.PreviewSound(style);
    }
}

/// <summary>
/// Runs teardown steps in order, collecting each failure rather than letting it skip the steps after it.
/// </summary>
internal static class Ending
{
    internal static IReadOnlyList<Exception> Run(params Action[] steps)
    {
        ArgumentNullException.ThrowIfNull(steps);
        List<Exception> failures = [];
        // Steps run in the given order; a failing step is recorded and the next still runs.
        foreach (Action step in steps)
        {
            try
            {
                step();
            }
            catch (Exception exception) when (exception is not OutOfMemoryException and not AccessViolationException)
            {
                failures.Add(exception);
            }
        }
        // Empty when every step succeeded.
        return failures;
    }
}
