namespace Evlebex.AppModel;

using Evlebex.Core.App;
using Evlebex.Core.Collections;
using Evlebex.Core.Log;
using Evlebex.Core.Output;
using Evlebex.Core.Pipeline;
using Evlebex.Core.IO;
using Evlebex.Core.Settings;
using Evlebex.AppModel.Platform;
using Evlebex.AppModel.Receiver;
using Evlebex.Protocol;
using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Wire;
using System.Net.Sockets;
using System.Text.Json;

/// <summary>
/// Owns the receiver, the trusted devices, the settings and the output for one running
/// copy of the app, and turns the <see cref="ReceiverEvent"/>s it receives into
/// <see cref="ControllerSnapshot"/>s for every shell to show.
/// </summary>
/// <remarks>
/// <para>The whole object lives on the dispatcher: setters, <see cref="Snapshot"/> and
/// <see cref="Changed"/> are only called there. Receiver events and background tasks are
/// callback-shaped, so each one hops to the dispatcher before it touches anything else; while
/// <see cref="BootstrapAsync"/> is still awaiting its file reads, events stay queued behind
/// the continuation, so nothing runs against the half-built fields.</para>
/// </remarks>
public sealed partial class ReceiverController : IAsyncDisposable
{
    /// <summary>How long the advertisement lingers after the last resource is gone.</summary>
    public static readonly TimeSpan StopDelay = TimeSpan.FromSeconds(2);

    /// <summary>How long advertising waits to come back after the listener failed.</summary>
    public static readonly TimeSpan RestartDelay = TimeSpan.FromSeconds(5);

    /// <summary>How long the stale night sheds and prunes are left between runs.</summary>
    public static readonly TimeSpan MaintenanceInterval = TimeSpan.FromHours(1);

    /// <summary>How soon a buffered CSV row is tried again after a temporary failure.</summary>
    public static readonly TimeSpan CsvRetryDelay = TimeSpan.FromSeconds(5);

    private readonly AppPaths _paths;
    private readonly StorageServices _storage;
    private readonly OutputServices _output;
    private readonly PlatformServices _platform;
    private readonly IUiDispatcher _dispatcher;
    private readonly IClock _clock;
    private readonly IDiagnosticLog _log;
    private readonly string _appVersion;
    private readonly ReceiverEngineFactory _engineFactory;
    private readonly SettingsStore _settingsStore = new(WindowsDefaults.BlockList);

    private readonly SettingsDocument _document;
    private readonly RuntimeState _runtime;
    private readonly DeviceStore _deviceStore;
    private readonly StateStore _stateStore;
    private readonly CsvLogger _csv;
    private readonly Core.App.UnhandledScans _unhandled = new();
    private readonly OutputPipeline _pipeline;
    private readonly ApprovalCenter _approvals;
    private readonly PairingLinkClipboard _pairingClipboard;
    private readonly KeepAwake _keepAwake;
    private readonly Action? _restoreClipboard;

    volatile ControllerSnapshot _snapshot;
    volatile AppSettings _settings;
    IReceiverEngine? _engine;
    IScanLedger? _ledger;
    ScanRecorder? _recorder;
    ScanHandler? _scanHandler;

    readonly Queue<SnapshotChangedEventArgs> _notifications = [];
    /// <summary>
    /// Pending snapshot notifications, drained in order by the outermost Notify so a handler that
    /// mutates again sees its change delivered after the current one, never nested inside it.
    /// </summary>
    readonly CancellationTokenSource _lifetime = new();
    Task<bool>? _bootstrap;

    /// <summary>
    /// Non-null exactly while a start is in flight; StartReceiver refuses a second start while it
    /// is set, and StopReceiver clears it to abandon the start.
    /// </summary>
    Task? _startTask;
    CancellationTokenSource? _startCancellation;
    /// <summary>
    /// Bumped by every start and every stop, so CompleteStart can tell that a later stop or start
    /// superseded the start it is finishing.
    /// </summary>
    int _startGeneration;
    /// <summary>
    /// Incremented per firewall query; only the answer whose number still matches is published, so
    /// an older query finishing late cannot overwrite a newer one.
    /// </summary>
    int _firewallQuery;

    /// <summary>
    /// Empty until the identity loads; Advertise runs only after a start, which needs the engine
    /// that is created after this is set.
    /// </summary>
    string _computerId = "";

    CancellationTokenSource? _stopTimer;
    CancellationTokenSource? _restartTimer;
    CancellationTokenSource? _expiryTimer;
    CancellationTokenSource? _flashTimer;
    CancellationTokenSource? _maintenanceTimer;
    CancellationTokenSource? _dayTimer;
    CancellationTokenSource? _csvRetryTimer;

    /// <summary>
    /// Set while Notify is delivering, so a nested Mutate only enqueues and the outer loop delivers
    /// it afterwards.
    /// </summary>
    bool _isRaising;
    bool _isTerminating;
    bool _isShutDown;

    /// <summary>Builds the controller; <see cref="BootstrapAsync"/> finishes the load.</summary>
    public ReceiverController(ControllerServices services)
    {
        ArgumentNullException.ThrowIfNull(services);
        _paths = services.Paths;
        _storage = services.Storage;
        _output = services.Output;
        _platform = services.Platform;
        _dispatcher = services.Platform.Dispatcher;
        _clock = services.Clock;
        _log = services.Log;
        _appVersion = services.AppVersion;
        _engineFactory = services.EngineFactory;
        _restoreClipboard = services.Output.RestoreClipboard;

        // Settings are read synchronously in the constructor, so the snapshot and runtime state
        // start from stored values rather than defaults.
        _document = LoadSettingsDocument();
        var settings = _settingsStore.Load(_document);
        _settings = settings;
        var name = _platform.Network.GetComputerName().Trim();
        // Must run after _document is loaded, since it reads and may persist the service suffix
        // held in that document.
        var serviceName = ServiceName();

        _runtime = new RuntimeState(settings);
        _deviceStore = new DeviceStore(_storage.Devices);
        _stateStore = new StateStore(_storage.Files, _paths.StateFile, clock: _clock);
        _csv = new CsvLogger(_storage.CsvFiles, _paths.DefaultLogsDirectory, () => _clock.TimeZone);
        // The pipeline asks for device consent per scan through this lambda, so a device turned
        // off takes effect on its next scan without rebuilding the pipeline.
        _pipeline = new OutputPipeline(
            _runtime.AsPipelineState(id => IsDeviceEnabled(id)),
            _output.Focus, _output.Notices, _output.Typing, _output.InputMethods, _clock);
        _approvals = new ApprovalCenter(_clock, _dispatcher, PublishApproval);
        _pairingClipboard = new PairingLinkClipboard(_platform.Clipboard);
        _keepAwake = new KeepAwake(_platform.Power);

        _snapshot = new ControllerSnapshot
        {
            Settings = settings,
            ComputerName = name.Length == 0 ? "PC" : name,
            ServiceName = serviceName,
            TodayTotals = new DailyTotals(DailyTotals.DayKey(_clock.UtcNow, _clock.TimeZone), 0, 0, 0),
        };
    }

    /// <summary>The snapshot the shells render; valid on the dispatcher only.</summary>
    public ControllerSnapshot Snapshot => _snapshot;

    /// <summary>
    /// A state bag the shells tally diagnostics onto (LiveApp counts disposal failures there), so a
    /// diagnostics read after the app ended still finds them; safe from any thread.
    /// </summary>
    public System.Collections.Concurrent.ConcurrentDictionary<string, byte> State { get; } = new();

    /// <summary>Raised when the snapshot changes, on the dispatcher. Re-entrant changes queue here.</summary>
    public event EventHandler<SnapshotChangedEventArgs>? Changed;

    /// <summary>Raised when a shell should show itself or end; already posted to the dispatcher.</summary>
    public event Action<ShellRequest>? ShellRequested;

    /// <summary>
    /// The template, file patterns and clock the outputter should use, so the settings sample
    /// and preview never disagree with what a scan would really produce.
    /// </summary>
    public OutputPreview OutputPreview => OutputPreview.Make(_settings, null, _clock.UtcNow, _clock.TimeZone);

    /// <summary>
    /// Loads the stored data and, if that succeeded, starts the watchers, the receiver, and the
    /// store notifications.
    /// </summary>
    /// <remarks>
    /// <para>False means the person chose to quit after a launch step kept failing, and the
    /// shell must not finish launching.</para>
    /// </remarks>
    public Task<bool> BootstrapAsync() => _bootstrap ??= BootstrapCoreAsync();

    private async Task<bool> BootstrapCoreAsync()
    {
        // Both handlers are set before the load, so store changes and CSV results raised during
        // loading are already routed to the dispatcher.
        _deviceStore.SetChangeHandler(_ => _dispatcher.Post(DevicesChanged));
        _csv.SetResultHandler(result => _dispatcher.Post(() => CsvWritten(result)));
        // ConfigureAwait(true) keeps the rest of the bootstrap on the dispatcher, which the whole
        // object depends on.
        if (!await LoadStoredDataAsync().ConfigureAwait(true))
        {
            ShellRequested?.Invoke(ShellRequest.Quit);
            return false;
        }
        StartWatchers();
        if (_snapshot.LaunchLocation != LaunchLocation.Normal)
            ShowAlert(new AlertRequest(AlertKind.LocationAdvisory));
        var welcome = !_settings.WelcomeCompleted;
        // IsReady gates hotkey re-registration in UpdateSettings, so it is set only once the
        // watchers have registered the first hotkey.
        Mutate(s => s with { ShowsWelcome = welcome, WelcomeStep = WelcomeStep.Network, IsReady = true });
        // The engine exists only after a successful load, so this is the first point where the
        // receiver can be started.
        EvaluateReceiver();
        return true;
    }

    /// <summary>Stops everything that writes and removes every machine-wide hook; safe to call more than once.</summary>
    /// <remarks>
    /// <para>Raises nothing, so the shells are isolated from it. It runs without the shells on
    /// the real exit paths too: forced termination, a session ending, out-of-memory, and a
    /// managed exit, which is what a host shutdown with catches disabled becomes. Every step is
    /// its own try, because an unthrown exit must still put the protocol hotkey, the clipboard's
    /// original content and the keep-awake request back.</para>
    /// </remarks>
    public void Shutdown()
    {
        // Reached again from DisposeAsync and from the session-ending event; the flag makes every
        // step run at most once.
        if (_isShutDown) return;
        _isShutDown = true;
        _isTerminating = true;
        // The engine is stopped first so no further scans or pairings arrive while the remaining
        // hooks are being taken down.
        Isolate(() => _engine?.Stop());
        Isolate(_approvals.DeclineAll);
        Isolate(() => _restoreClipboard?.Invoke());
        Isolate(_pairingClipboard.Clear);
        Isolate(_stateStore.Flush);
        Isolate(_csv.Flush);
        Isolate(_platform.HotKey.Unregister);
        Isolate(_keepAwake.End);
        Isolate(StopWatchers);
        // Cancelled last, so the firewall and input-method reads that use this token are abandoned
        // only after every hook has been put back.
        Isolate(_lifetime.Cancel);
    }

    private void Isolate(Action step)
    {
        try { step(); }
        catch (Exception thrown) when (!IsFatal(thrown)) { _log.Record(DiagnosticEvent.UnexpectedFailure, ErrorCode(thrown)); }
    }

    /// <summary>Shuts down and waits for the listener to finish stopping.</summary>
    /// <remarks>
    /// <para>Independent of Shutdown's isolation: one step throwing must not leave the listener
    /// running while the others get their turn.</para>
    /// </remarks>
    public async ValueTask DisposeAsync()
    {
        Shutdown();
        // Shutdown has already stopped the engine; this waits for its disposal, which Shutdown
        // itself cannot do synchronously.
        if (_engine is { } engine) await engine.DisposeAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Marks the app as terminating so the main window closes for real, with the close notice
    /// never shown; the shells call this when a Quit reaches the app, which is distinct from
    /// forced termination, where the ending machine decides.
    /// </summary>
    /// <remarks>
    /// <para>Every way the app asks to end routes here: the tray menu, the window's quit button,
    /// the update screen, and the system's own request, so a window close that still ends the
    /// process is never mistaken for a request to hide to the tray.</para>
    /// </remarks>
    public void BeginQuit() => _isTerminating = true;

    /// <summary>
    /// The app asked to end: lets the main window close for real and tells the shells to do it.
    /// </summary>
    /// <remarks>
    /// <para>Reached from the tray's Quit entries, which otherwise did nothing because the main
    /// window was allowed to close only after a quit had begun.</para>
    /// </remarks>
    public void RequestQuit()
    {
        BeginQuit();
        ShellRequested?.Invoke(ShellRequest.Quit);
    }

    /// <summary>
    /// The main window came to the front; refreshes everything that is only read on demand.
    /// </summary>
    /// <remarks>
    /// <para>Leaving the app and coming back is the only point where the login item, the firewall
    /// rule, the input method and the day's totals are guaranteed to be checked: they are an
    /// expensive query, or changes the app did not make, so they are not re-read on a timer.</para>
    /// </remarks>
    public void ApplicationActivated()
    {
        RefreshTodayTotals();
        RefreshLoginItemState();
        RefreshFirewall();
        RunDetached(RefreshInputMethodAsync);
        // Re-advertises only when the advertiser had been denied, since the person may have
        // allowed it while the app was in the background.
        if (_snapshot.AdvertisingBlocked) RegisterServiceAgain();
    }

    /// <summary>Changes the settings, applies them where they are live, and saves them.</summary>
    /// <remarks>
    /// <para>No-op when nothing changes, so a setter can call it unconditionally. The receiver is
    /// not told to stop or restart: these values are read per scan or per connection.</para>
    /// </remarks>
    public void UpdateSettings(Func<AppSettings, AppSettings> change)
    {
        ArgumentNullException.ThrowIfNull(change);
        var previous = _settings;
        var settings = change(previous);
        // Record equality: a change function that returns an equal value saves nothing and raises
        // nothing.
        if (settings == previous) return;
        _settings = settings;
        SaveSettings(settings);

        // BroadcastState goes out only when the runtime values really changed, so phones are not
        // told about settings they do not see.
        if (_runtime.Update(values => values with
        {
            Configuration = OutputConfiguration.From(settings),
            Paused = settings.Paused,
        }))
            _engine?.BroadcastState();
        if (settings.MaxScansPerSecond != previous.MaxScansPerSecond ||
            settings.MaxCodeLength != previous.MaxCodeLength)
            _engine?.UpdateConfiguration(c => c with
            {
                ScanRateRefillPerSecond = settings.MaxScansPerSecond,
                MaxCodeLength = settings.MaxCodeLength,
            });
        if (settings.KeepAwakeWhileConnected != previous.KeepAwakeWhileConnected)
            UpdateKeepAwake();
        // Before IsReady the hotkey has not been registered yet; StartWatchers registers it with
        // the current settings.
        if (settings.PauseHotkey != previous.PauseHotkey && _snapshot.IsReady)
            RegisterHotKey();
        // Pausing abandons a run in progress, as removing the computer would, but the queued
        // scans that keep arriving are dropped while paused, so there is nothing to clear.
        if (settings.Paused && !previous.Paused) _pipeline.CancelCurrentRun();
        Mutate(s => s with { Settings = settings });
    }

    /// <summary>Switches the pause state; the same path as the tray menu and the global hotkey.</summary>
    public void TogglePause() => UpdateSettings(settings => settings with { Paused = !settings.Paused });

    /// <summary>Abandons the typing run in progress, as the tray's Cancel typing does.</summary>
    public void CancelTyping() => _pipeline.CancelCurrentRun();

    /// <summary>Sets whether this app is an acceptable destination; tied to the window's lifetime.</summary>
    public void SetSelfTargetAllowed(bool allowed) =>
        _runtime.Update(values => values with { SelfTargetAllowed = allowed });

    /// <summary>Plays the named sound through the app's player, independent of any current cue.</summary>
    public void PreviewSound(SoundStyle style) => _output.Sound.Play(SoundCue.Typed, style);

    /// <summary>
    /// Turns the login item on or off. OS configuration, so it never goes through the settings
    /// store; on failure the state is re-read and the shells offer a system settings destination.
    /// </summary>
    public void SetLaunchAtLogin(bool enabled)
    {
        // Refused before touching the OS when the app runs from an unsuitable location; the state
        // is re-read so the toggle snaps back.
        if (enabled && _platform.LaunchAtLogin.Location != LaunchLocation.Normal)
        {
            ShowAlert(new AlertRequest(AlertKind.LoginItemUnsuitableLocation));
            RefreshLoginItemState();
            return;
        }
        try
        {
            _platform.LaunchAtLogin.SetEnabled(enabled);
        }
        catch (Exception failure) when (!IsFatal(failure))
        {
            _log.Record(DiagnosticEvent.LoginItemChangeFailed, ErrorCode(failure));
            ShowAlert(new AlertRequest(AlertKind.LoginItemFailed), answered: choice =>
            {
                if (choice == AlertChoice.OpenSettings) ShellRequested?.Invoke(ShellRequest.OpenLoginSettings);
            });
        }
        RefreshLoginItemState();
    }

    /// <summary>Re-reads the login item, which can change outside the app (the OS settings page).</summary>
    public void RefreshLoginItemState()
    {
        var state = _platform.LaunchAtLogin.State;
        var location = _platform.LaunchAtLogin.Location;
        Mutate(s => s with { LoginItem = state, LaunchLocation = location });
    }

    /// <summary>Reads the current input method and republishes it; async so a shell can await the read.</summary>
    public async Task RefreshInputMethodAsync()
    {
        InputMethodInfo method;
        try { method = await _output.InputMethods.GetCurrentAsync(_lifetime.Token).ConfigureAwait(false); }
        catch (Exception failure) when (!IsFatal(failure)) { method = InputMethodInfo.Unknown; }
        // The read runs with ConfigureAwait(false), so the result is posted back because Mutate
        // must only run on the dispatcher.
        _dispatcher.Post(() => Mutate(s => s with { InputMethod = method }));
    }

    /// <summary>Asks the shell for the main window, optionally switching section.</summary>
    public void OpenMainWindow(SidebarSection? section = null)
    {
        if (section is { } value) Mutate(s => s with { Section = value });
        ShellRequested?.Invoke(ShellRequest.ShowMainWindow);
    }

    /// <summary>Asks the shell for the settings window, optionally switching tab.</summary>
    public void OpenSettings(SettingsTab? tab = null)
    {
        if (tab is { } value) Mutate(s => s with { SettingsTab = value });
        ShellRequested?.Invoke(ShellRequest.ShowSettings);
    }

    /// <summary>Selects a main-window section.</summary>
    public void SelectSection(SidebarSection section) => Mutate(s => s with { Section = section });

    /// <summary>Selects a settings tab.</summary>
    public void SelectSettingsTab(SettingsTab tab) => Mutate(s => s with { SettingsTab = tab });

    /// <summary>
    /// Opens the main window on the Devices page and shows the pairing sheet; what File, Add
    /// Computer and the tray's Pair Another Computer all do.
    /// </summary>
    public void PresentPairing()
    {
        var welcome = _snapshot.ShowsWelcome;
        OpenMainWindow(welcome ? null : SidebarSection.Devices);
        // During the welcome flow the pairing appears as the welcome's Pair step rather than as a
        // sheet over the main window.
        Mutate(s => welcome
            ? s with { WelcomeStep = WelcomeStep.Pair }
            : s with { IsPairingSheetPresented = true });
    }

    /// <summary>Records the pairing sheet closing on its own and ends the pairing.</summary>
    public void PairingSheetDismissed()
    {
        Mutate(s => s with { IsPairingSheetPresented = false });
        EndPairing();
    }

    /// <summary>Records the main window closing and, where the platform asks, hides it to the tray.</summary>
    public void MainWindowClosed()
    {
        if (_snapshot.IsPairingSheetPresented)
            Mutate(s => s with { IsPairingSheetPresented = false });
        // Ends pairing only when one exists, so closing the window also clears a visible code and
        // its clipboard copy.
        if (_snapshot.Pairing != null) EndPairing();
        SetSelfTargetAllowed(false);
        // The first close is explained, once, where a window closing means staying running.
        if (_isTerminating || _settings.CloseNoticeShown) return;
        UpdateSettings(settings => settings with { CloseNoticeShown = true });
        ShowAlert(new AlertRequest(AlertKind.CloseNotice), choice =>
        {
            if (choice == AlertChoice.Quit) RequestQuit();
        });
    }

    /// <summary>Moves the welcome window's phase flow to a step, as its Back and Next buttons do.</summary>
    public void GoToWelcomeStep(WelcomeStep step)
    {
        // Leaving the Pair step abandons a pairing unless it has finished, so a code is never left
        // live behind a hidden step.
        if (step != WelcomeStep.Pair && _snapshot.WelcomeStep == WelcomeStep.Pair &&
            _snapshot.Pairing?.IsFinished != true)
            EndPairing();
        Mutate(s => s with { WelcomeStep = step });
    }

    /// <summary>Completes the welcome sequence and hands the window over to its destination.</summary>
    public void FinishWelcome(bool openAtLogin)
    {
        EndPairing();
        SetSelfTargetAllowed(false);
        // Unavailable means the login item cannot be registered at all, so the request is
        // skipped rather than turned into a failure alert.
        if (openAtLogin && _snapshot.LoginItem != LoginItemState.Unavailable)
            SetLaunchAtLogin(true);
        UpdateSettings(settings => settings with { WelcomeCompleted = true });
        Mutate(s => s with { ShowsWelcome = false });
    }

    /// <summary>Empties the log everywhere it lives, the log file included.</summary>
    public void ClearLog() => _recorder?.ClearLog();

    private void Mutate(Func<ControllerSnapshot, ControllerSnapshot> change)
    {
        var previous = _snapshot;
        var next = change(previous);
        // The two derived values live in one place, recomputed for every change, so no
        // mutation can publish a stale receiver-running moment or a stale removal-pending
        // count. ShouldReceiverRun reads the snapshot, so it is computed from the provisional
        // snapshot rather than the previous one.
        next = next with
        {
            HasUndeliveredRemovals = HasUndeliveredRemovals(),
            ShouldReceiverRun = ComputeShouldReceiverRun(next),
        };
        // An unchanged snapshot raises nothing, so callers may call Mutate freely without spurious
        // notifications.
        if (next == previous) return;
        _snapshot = next;
        Notify(new SnapshotChangedEventArgs(previous, next, ControllerSnapshot.Diff(previous, next)));
    }

    private void Notify(SnapshotChangedEventArgs notification)
    {
        _notifications.Enqueue(notification);
        if (_isRaising) return;
        _isRaising = true;
        try
        {
            while (_notifications.TryDequeue(out var next))
                Changed?.Invoke(this, next);
        }
        finally
        {
            _isRaising = false;
        }
    }

    private bool IsDeviceEnabled(string deviceId)
    {
        var device = _deviceStore.DeviceWithId(deviceId);
        // An unknown id counts as disabled: scans from a device missing from the store are
        // refused.
        return device is { IsRemoved: false, Enabled: true };
    }

    private static bool IsFatal(Exception exception) =>
        exception is OutOfMemoryException or AccessViolationException;

    private static int ErrorCode(Exception exception) =>
        (exception.InnerException ?? exception).HResult;

    /// <summary>Presents a dialog; continues with its choice on the dispatcher when asked to.</summary>
    private void ShowAlert(AlertRequest request, Action<AlertChoice>? answered = null) =>
        RunDetached(async () =>
        {
            var choice = await _platform.Alerts.ShowAsync(request).ConfigureAwait(false);
            // The answer arrives off the dispatcher, so the continuation is posted back before it
            // touches controller state.
            if (answered is not null) _dispatcher.Post(() => answered(choice));
        });

    /// <summary>
    /// Runs an async unit the caller does not await, so failure is recorded instead of vanishing
    /// into an unobserved task or killing the app from a void method.
    /// </summary>
    private void RunDetached(Func<Task> work) => _ = RunDetachedAsync(work);

    private async Task RunDetachedAsync(Func<Task> work)
    {
        try { await work().ConfigureAwait(false); }
        catch (Exception failure) when (!IsFatal(failure)) { _log.Record(DiagnosticEvent.UnexpectedFailure, ErrorCode(failure)); }
    }

    private void Arm(ref CancellationTokenSource? timer, TimeSpan delay, Action elapsed)
    {
        // Re-arming always cancels the previous wait first, so at most one elapse per timer field
        // is ever pending.
        timer?.Cancel();
        timer = null;
        // WaitAsync can still elapse after the stop, whose cancellation then never fires; a
        // rearm must not park a token source nobody would ever cancel.
        if (_isShutDown) return;
        var source = timer = new CancellationTokenSource();
        _ = WaitAsync(source, delay, elapsed);
    }

    private static void Disarm(ref CancellationTokenSource? timer)
    {
        timer?.Cancel();
        timer = null;
    }

    private async Task WaitAsync(CancellationTokenSource source, TimeSpan delay, Action elapsed)
    {
        try { await _clock.DelayAsync(delay, source.Token).ConfigureAwait(false); }
        catch (OperationCanceledException) { return; }
        // A cancelled timer must not fire even if the dispatcher had already queued this.
        _dispatcher.Post(() => { if (!source.IsCancellationRequested) elapsed(); });
    }
}
