using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Evlebex.App.Appearance;
using Evlebex.App.Demo;
using Evlebex.App.Hud;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.App.Startup;
using Evlebex.AppModel;
using Evlebex.Core.Settings;
using Evlebex.Windows.Host;

namespace Evlebex.App.Live;

/// <summary>The assembled live application and everything its shutdown must undo.</summary>
internal sealed class LiveApp : IDisposable
{
    private readonly Application _application;
    private readonly AppInstance _instance;
    private readonly IUiDispatcher _dispatcher;
    private readonly HudWindowSurface _hudSurface;
    private readonly WindowsAppHost _host;
    private readonly ControllerModelSource _source;
    private readonly ControllerPairingService _pairing;
    private readonly ControllerTryIt _tryIt;
    private readonly ShellController _shell;
    private readonly SystemMessageSink _sink;
    private readonly ShellRequestHandler _requests;
    private ApprovalBridge? _approvals;
    private bool _started;
    private bool _disposed;

    /// <remarks>
    /// Construct over a running application, the arguments and one instance.
    /// </remarks>
    /// <param name="application">The application whose event loop this object leaves itself to.</param>
    /// <param name="instance">The per-user instance the object owns.</param>
    /// <param name="options">Launch options.</param>
    /// <param name="theme">The theme service, already applied.</param>
    /// <param name="dispatcher">The window dispatcher.</param>
    /// <param name="hostOptions">The host's options.</param>
    internal LiveApp(Application application, AppInstance instance, LaunchOptions options, ThemeService theme, IUiDispatcher dispatcher, WindowsHostOptions hostOptions)
    {
        _application = application;
        _instance = instance;
        _dispatcher = dispatcher;
        Evlebex.Core.Pipeline.IClock clock = Evlebex.Core.Pipeline.SystemClock.Instance;

        _hudSurface = new HudWindowSurface();
        HudCoordinator coordinator = new(_hudSurface, clock, dispatcher);
        // Reads Controller when the event fires, since the host that supplies it is not created
        // yet at this point.
        coordinator.CancelRequested += (_, _) => Controller.CancelTyping();

        HostPresenters presenters = new()
        {
            Dispatcher = new SynchronizationContextDispatcher(new System.Windows.Threading.DispatcherSynchronizationContext(application.Dispatcher)),
            Alerts = new AlertPresenter(request => new ShellAlertWindow(request), dispatcher),
            Hud = new HostHudPresenter(coordinator, () => Controller.Snapshot.Settings.PauseHotkey),
            Notices = new HudNoticePresenter(coordinator, dispatcher),
        };

        try
        {
            _host = WindowsAppHost.Create(presenters, hostOptions);
        }
        catch
        {
            // The HUD surface exists before the host, so a failed host creation must dispose it
            // here.
            _hudSurface.Dispose();
            throw;
        }

        ReceiverController controller = _host.Controller;
        try
        {
            _source = new ControllerModelSource(controller, WindowsSettingsLinks.Open);
            _pairing = new ControllerPairingService(controller, hostOptions.Log);
            _tryIt = new ControllerTryIt(controller);
            ShellSeams seams = new()
            {
                Devices = new ControllerDeviceActions(controller),
                Log = new ControllerLogActions(controller),
                Startup = new ControllerStartupEntry(controller, WindowsSettingsLinks.Open),
                TryIt = _tryIt,
                Apps = new WindowsAppCatalog(),
                Sounds = new ControllerSoundPlayer(controller),
                Paths = hostOptions.Paths ?? WindowsAppHost.DefaultPaths(),
            };
            AppServices services = new(
                new AppModel(_source, _source, _source, _source, dispatcher),
                _pairing,
                new ControllerPairingLinkClipboard(controller),
                new WindowsClipboardText(),
                clock,
                Content: null,
                Seams: seams);
            _shell = new ShellController(application, services, options, theme, dispatcher, null, coordinator);
            _sink = new SystemMessageSink();
        }
        catch
        {
            // Host before HUD surface: the host's work may still reach the surface while stopping.
            _host.Dispose();
            _hudSurface.Dispose();
            throw;
        }

        _requests = new ShellRequestHandler(_shell, () => controller.Snapshot.Section, () => controller.Snapshot.SettingsTab, WindowsSettingsLinks.Open);
        controller.ShellRequested += _requests.Handle;
        controller.Changed += OnControllerChanged;

        // Quit and hide are forwarded, so the controller, not the shell, decides what they end.
        _shell.Quitting += (_, _) => controller.BeginQuit();
        _shell.MainWindowHidden += (_, _) => controller.MainWindowClosed();
        // Session end and clock changes reach the host from system messages, outside the window
        // loop.
        _sink.SessionEnding += (_, _) => _host.NotifySessionEnding();
        _sink.TimeChanged += (_, _) => _host.NotifyTimeChanged();
    }

    internal ReceiverController Controller => _host.Controller;

    internal AppPaths Paths => _host.Paths;

    internal ShellController Shell => _shell;

    internal ApprovalBridge? Approvals => _approvals;

    internal SystemMessageSink Sink => _sink;

    /// <summary>
    /// Returns the live app, or null when another instance is already serving this user (after asking
    /// it to come forward). Throws when the shell cannot be created, with the instance disposed.
    /// </summary>
    internal static LiveApp? Create(Application application, IReadOnlyList<string> arguments, LaunchOptions options, ThemeService theme, IUiDispatcher dispatcher, out int exitCode)
    {
        ArgumentNullException.ThrowIfNull(application);
        ArgumentNullException.ThrowIfNull(arguments);
        exitCode = 0;

        AppInstance instance = AppInstance.Acquire(arguments);
        // A second instance never runs; it disposes its handle and returns null.
        if (!instance.IsPrimary)
        {
            bool handedOff = instance.HandedOff;
            instance.Dispose();
            if (!handedOff)
                LaunchFailure.ShowNotAnswering();
            return null;
        }

        WindowsHostOptions hostOptions = new() { Instance = instance };
        try
        {
            return new LiveApp(application, instance, options, theme, dispatcher, hostOptions);
        }
        catch
        {
            // On a failed construction the instance is released so a later launch can become
            // primary.
            instance.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Starts the host, then the shell, then wires the bridges. Returns false and leaves the already
    /// constructed shell to be shut down by disposal when the host could not start.
    /// </summary>
    internal async Task<bool> StartAsync()
    {
        // On failure nothing below runs, so _started stays false and no pairing window is posted.
        if (!await _host.StartAsync())
            return false;

        _shell.Start();
        // Created after the shell starts, so approval windows have a running shell to appear over.
        _approvals = new ApprovalBridge(_host.Controller, new Views.ApprovalWindowHost(excludeFromCapture: true), Evlebex.Core.Pipeline.SystemClock.Instance);
        _application.Activated += OnActivated;
        _application.SessionEnding += OnSessionEnding;
        _started = true;
        return true;
    }

    private void OnControllerChanged(object? sender, SnapshotChangedEventArgs e)
    {
        // The flash is taken only when the tray area changed and the snapshot carries one; the
        // tray may not exist yet.
        if ((e.Areas & ModelAreas.Tray) != 0 && e.Current.TrayFlash is { } flash)
            _shell.Tray?.Flash(flash);

        // A pairing that the windows were not already showing, from the menu bar or after a hide:
        // both open the one window rather than leaving a presented session nobody is looking at.
        bool newPairing = (e.Areas & ModelAreas.Pairing) != 0
            && e.Current.IsPairingSheetPresented && !e.Previous.IsPairingSheetPresented;

        // A welcome that began while the app is already running.
        bool newWelcome = (e.Areas & ModelAreas.Welcome) != 0
            && e.Current.ShowsWelcome && e.Current.WelcomeStep == WelcomeStep.Network && e.Previous.WelcomeStep != WelcomeStep.Network;

        // Posted to the dispatcher so the window opens after this change notification finishes;
        // before start it is skipped.
        if ((newPairing || newWelcome) && _started)
            _dispatcher.Post(_shell.PresentPairing);
    }

    private void OnActivated(object? sender, EventArgs e) => _host.Controller.ApplicationActivated();

    private void OnSessionEnding(object? sender, SessionEndingCancelEventArgs e) => _shell.PrepareToQuit();

    public void Dispose()
    {
        if (_disposed)
            return;
        _disposed = true;

        // The listener stops first, then the model, then the sink, then the host drains its work:
        // no notification or hotkey arrives into a window already gone. A failure in one step never
        // skips the next, so an exception out of this method is the operating system's crash.
        // Each step's failure is tallied onto the state bag before the next runs, so a diagnostics read
        // after everything went wrong still names the ending that failed rather than losing it.
        System.Collections.Concurrent.ConcurrentDictionary<string, byte> state = Controller.State;
        foreach (Exception failure in Ending.Run(
            () => Controller.ShellRequested -= _requests.Handle,
            () => Controller.Changed -= OnControllerChanged,
            () => _application.Activated -= OnActivated,
            () => _application.SessionEnding -= OnSessionEnding,
            () => _approvals?.Dispose(),
            () => _shell.Dispose(),
            () => _tryIt.Dispose(),
            () => _pairing.Dispose(),
            () => _source.Dispose(),
            () => _instance?.Dispose(),
            () => _sink?.Dispose(),
            () => _host?.Dispose(),
            () => _hudSurface.Dispose()))
            state[Diagnostics.DisposalFailureTally] = state.TryGetValue(Diagnostics.DisposalFailureTally, out byte failures)
                ? unchecked((byte)Math.Min(failures + 1, byte.MaxValue))
                : (byte)1;
    }
}
