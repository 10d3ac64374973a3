using System.Windows;
using System.Windows.Input;
using Evlebex.AppModel;
using Evlebex.App.Appearance;
using Evlebex.App.Hud;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.App.Native;
using Evlebex.App.Tray;
using Evlebex.App.ViewModels;
using Evlebex.App.Views;
using Evlebex.Core.App;
using Evlebex.Core.IO;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;
using Wpf.Ui.Controls;

namespace Evlebex.App.Startup;

/// <summary>
/// Owns the shell's windows, view models, tray, approvals and HUD; Start must run before the
/// presenter properties are read, and Dispose tears everything down at most once.
/// </summary>
public sealed class ShellController : IShellNavigator, IDisposable
{
    private readonly Application _application;
    private readonly AppServices _services;
    private readonly LaunchOptions _options;
    private readonly ThemeService _theme;
    private readonly IUiDispatcher _dispatcher;
    private IReadOnlyList<ShellPage> _pages = [];
    private OverviewViewModel? _overview;
    private DevicesViewModel? _devices;
    private LogViewModel? _log;
    private SettingsViewModel? _settings;
    private WelcomeViewModel? _welcome;
    /// <summary>
    /// Kept apart from _alerts so an injected presenter wins over the window-based one built in
    /// Start.
    /// </summary>
    private readonly IAlertPresenter? _alertsOverride;
    private IAlertPresenter? _alerts;
    private MainWindow? _mainWindow;
    private TrayController? _tray;
    private PairingWindow? _pairingWindow;
    private ViewModels.ApprovalCenter? _approvals;
    private ApprovalWindowHost? _approvalHost;
    private HudWindowSurface? _hudSurface;
    private HudCoordinator? _hud;
    private HudNoticePresenter? _notices;
    private HudScanPresenter? _scans;
    private bool _quittingRaised;
    private bool _disposed;

    public ShellController(
        Application application,
        AppServices services,
        LaunchOptions options,
        ThemeService theme,
        IUiDispatcher dispatcher,
        IAlertPresenter? alerts = null,
        HudCoordinator? hud = null)
    {
        ArgumentNullException.ThrowIfNull(application);
        ArgumentNullException.ThrowIfNull(services);
        ArgumentNullException.ThrowIfNull(options);
        ArgumentNullException.ThrowIfNull(theme);
        ArgumentNullException.ThrowIfNull(dispatcher);

        _application = application;
        _services = services;
        _options = options;
        _theme = theme;
        _dispatcher = dispatcher;
        _alertsOverride = alerts;
        // A coordinator passed in here is used as is; Start builds one, with its own surface, only
        // when this is null.
        _hud = hud;
    }

    public AppModel Model => _services.Model;

    public event EventHandler? Quitting;

    /// <summary>Raised when the HUD asks to cancel typing.</summary>
    public event EventHandler? CancelTypingRequested;

    public event EventHandler? MainWindowHidden;

    /// <summary>Builds the window, pages, tray and HUD, then shows the window or the
    /// first-run view.</summary>
    public void Start()
    {
        ShellSeams seams = _services.Seams;

        // The presenter is given ActiveWindow as a callback rather than a window, so each alert
        // picks its owner at the moment it shows.
        _alerts = _alertsOverride ?? new WindowAlertPresenter(ActiveWindow);

        _devices = new DevicesViewModel(Model, this, seams.Devices, _alerts, _services.Clock, _dispatcher);
        _log = new LogViewModel(
            Model, seams.Log, _alerts, seams.Files, _services.ClipboardText, new DiskFileSystem(),
            _services.Clock);
        _settings = new SettingsViewModel(
            new GeneralSettingsViewModel(Model, seams.Startup, seams.Sounds, _alerts, _dispatcher),
            new OutputSettingsViewModel(Model),
            new SafetySettingsViewModel(Model, new AppListViewModel(Model, seams.Apps, seams.Files)),
            new LogSettingsViewModel(Model, seams.Paths, seams.Files, seams.Launcher, _alerts, seams.Log, _services.Clock),
            new NetworkSettingsViewModel(Model));
        AboutViewModel about = new(seams.Launcher);

        // Page order is sidebar order; each page's view is built lazily by its factory, and About
        // has no shortcut key.
        _pages =
        [
            Page(ShellPageId.Overview, "main.overview", SymbolRegular.Home24, footer: false, Key.D1,
                typeof(OverviewPage), () => new OverviewPage { DataContext = _overview }),
            Page(ShellPageId.Devices, "main.devices", SymbolRegular.VideoGlobe24, footer: false, Key.D2,
                typeof(DevicesPage), () => new DevicesPage { DataContext = _devices }),
            Page(ShellPageId.Log, "main.log", SymbolRegular.History24, footer: false, Key.D3,
                typeof(LogPage), () => new LogPage { DataContext = _log }),
            Page(ShellPageId.Settings, "settings.title", SymbolRegular.Settings24, footer: true, Key.OemComma,
                typeof(SettingsPage), () => new SettingsPage { DataContext = _settings }),
            Page(ShellPageId.About, "about.title", SymbolRegular.Info24, footer: true, null,
                typeof(AboutPage), () => new AboutPage { DataContext = about })
        ];

        // Built after the page list, since its first snapshot asks which pages the sidebar has.
        _overview = new OverviewViewModel(Model, this, null);

        _mainWindow = new MainWindow(
            _pages,
            new RelayCommand(PresentPairing),
            new RelayCommand(about.OpenHelp));
        _mainWindow.HideRequested += (_, _) => OnHideRequested();
        // The capture affinity needs a native handle, which exists only from SourceInitialized on,
        // so the first update waits for it.
        _mainWindow.SourceInitialized += (_, _) => UpdateCaptureExclusion();
        _mainWindow.SetConnectedCount(Model.Connected.Count);

        Model.Changed += OnModelChanged;

        _tray = new TrayController(Model, this, _services.ClipboardText, _services.Clock);

        // Outside demo mode approval windows are kept out of screen captures; demo mode is there to
        // be captured.
        _approvalHost = new ApprovalWindowHost(excludeFromCapture: !_options.Demo);
        _approvals = new ViewModels.ApprovalCenter(_approvalHost, _services.Clock, _dispatcher);

        // The composition root may supply its own coordinator; otherwise the shell
        // builds one over a real window surface.
        if (_hud is null)
        {
            _hudSurface = new HudWindowSurface();
            _hud = new HudCoordinator(_hudSurface, _services.Clock, _dispatcher);
        }
        // Subscribed whether the coordinator was injected or built, so cancel requests always
        // reach the shell's event.
        _hud.CancelRequested += (_, _) => CancelTypingRequested?.Invoke(this, EventArgs.Empty);
        _notices = new HudNoticePresenter(_hud, _dispatcher);
        _scans = new HudScanPresenter(
            _hud,
            () => Model.Settings.PauseHotkey,
            flash => _tray?.Flash(flash),
            _dispatcher);

        // First run always opens the window, even when launched in the background, since first run
        // must be visible to finish.
        bool firstLaunch = !Model.Settings.WelcomeCompleted;
        if (firstLaunch)
        {
            // First launch shows the connection step; later launches show Overview.
            ShowWelcome(WelcomeStep.Network);
        }
        if (!_options.Background || firstLaunch)
        {
            OpenMainWindow();
        }
    }

    /// <summary>
    /// These accessors throw before Start; the internal ones below return null instead, through the
    /// null-forgiving operator.
    /// </summary>
    public IAlertPresenter Alerts => _alerts ?? throw new InvalidOperationException("The shell has not started.");

    internal TrayController Tray => _tray!;

    public IApprovalPrompt Approvals => _approvals ?? throw new InvalidOperationException("The shell has not started.");

    public INoticePresenter Notices => _notices ?? throw new InvalidOperationException("The shell has not started.");

    public IScanPresenter Scans => _scans ?? throw new InvalidOperationException("The shell has not started.");

    /// <summary>The coordinator, exposed so the composition root can attach the shell
    /// once the pipeline exists.</summary>
    internal HudCoordinator Hud => _hud!;

    internal HudWindowSurface HudSurface => _hudSurface!;

    /// <summary>Shows the new pause state in the HUD.</summary>
    public void ShowPauseChanged(bool paused)
    {
        // Read on the calling thread so the posted message shows the hotkey as it was when the
        // pause changed.
        string hotkey = Model.Settings.PauseHotkey;
        _dispatcher.Post(() => _hud?.Show(HudMessages.PauseChanged(paused, hotkey)));
    }
    internal ViewModels.ApprovalCenter ApprovalCenter => _approvals!;

    internal ApprovalWindowHost ApprovalHost => _approvalHost!;

    /// <summary>Whether a section is in the sidebar.</summary>
    public bool IsAvailable(ShellPageId page)
    {
        // Before Start the page list is empty, so every section reports unavailable.
        return _pages.Any(candidate => candidate.Id == page);
    }

    /// <summary>Opens a section in the main window; a request for a section the sidebar
    /// lacks is ignored rather than failing.</summary>
    public void Show(ShellPageId page)
    {
        if (_mainWindow is null || !IsAvailable(page))
        {
            return;
        }

        _mainWindow.ShowPage(page);
        OpenMainWindow();
    }

    public void ShowSettings(SettingsTab tab)
    {
        // A no-op before Start, since there is no settings view model to select a tab on.
        if (_settings is null)
        {
            return;
        }

        _settings.SelectedTab = tab;
        Show(ShellPageId.Settings);
    }

    public void OpenMainWindow()
    {
        if (_mainWindow is null)
        {
            return;
        }

        Present(_mainWindow);
        // Resume the first-run view that was suspended when the window was hidden.
        _welcome?.Resume();
    }

    /// <summary>Shows the small dialog for connecting another phone.</summary>
    public void PresentPairing()
    {
        // Already open: bring it forward rather than stacking a second dialog.
        PairingWindow? existing = _pairingWindow;
        // A dialog that was closed but not yet cleared is not visible, so a new one is opened in
        // its place.
        if (existing is not null && existing.IsVisible)
        {
            ForegroundWindow.Bring(existing);
            return;
        }

        // During first run the user is on the pairing step with its code showing.
        if (_welcome is { IsActive: true })
        {
            OpenMainWindow();
            _welcome.GoTo(WelcomeStep.Pair);
            return;
        }

        OpenMainWindow();
        PairingWindow window = new(
            new PairingViewModel(_services.Pairing, _services.Clipboard, _services.Clock, closesWhenPaired: !_options.Demo),
            excludeFromCapture: !_options.Demo)
        {
            Owner = _mainWindow
        };
        _pairingWindow = window;
        // Modal; the reference is cleared once it closes.
        window.ShowDialog();
        _pairingWindow = null;
    }

    internal PairingWindow? PairingWindow => _pairingWindow;

    /// <summary>Raises <see cref="Quitting"/> and prepares the main window for exit
    /// without closing it.</summary>
    internal void PrepareToQuit()
    {
        // PrepareToQuit and Dispose both go through RaiseQuitting, so listeners hear Quitting only
        // once.
        RaiseQuitting();
        _mainWindow?.PrepareForExit();
    }

    public void Quit()
    {
        Quit(0);
    }

    /// <summary>Tears the shell down once, then shuts the application down with the
    /// given exit code.</summary>
    internal void Quit(int exitCode)
    {
        // A second Quit after teardown returns without calling Shutdown again.
        if (_disposed)
        {
            return;
        }

        try
        {
            // Shutdown runs in finally so the application exits with the code even if teardown
            // throws.
            Dispose();
        }
        finally
        {
            _application.Shutdown(exitCode);
        }
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        // Set before anything else so a re-entrant Dispose from a Quitting handler returns at
        // once.
        _disposed = true;
        try
        {
            RaiseQuitting();
        }
        finally
        {
            // Clear the copied link only if the clipboard still holds it; a clipboard
            // fault must not abort the rest of shutdown.
            ClearCopiedLink();

            // Unsubscribed first so model changes during teardown no longer touch the closing
            // window.
            Model.Changed -= OnModelChanged;
            _welcome?.Dispose();
            _overview?.Dispose();
            _devices?.Dispose();
            _log?.Dispose();
            _settings?.Dispose();
            _hudSurface?.Dispose();
            _approvals?.Dispose();
            _tray?.Dispose();
            // Close the window before the model is disposed.
            _mainWindow?.CloseForExit();
            // The model is disposed last; the window closed just above may still read it while
            // closing.
            _services.Model.Dispose();
        }
    }

    private void ClearCopiedLink()
    {
        try
        {
            _services.Clipboard.ClearIfUnchanged();
        }
        catch (Exception exception)
            when (exception is not (OutOfMemoryException or AccessViolationException))
        {
            // Best effort; never let this stop the rest of shutdown.
        }
    }

    private void RaiseQuitting()
    {
        if (_quittingRaised)
        {
            return;
        }

        _quittingRaised = true;
        Quitting?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Shows first-run in place of the page area. <see cref="MainWindow"/> owns
    /// the transition.</summary>
    internal void ShowWelcome(WelcomeStep step)
    {
        if (_mainWindow is null)
        {
            return;
        }

        // The welcome view is built once per first run; later calls only move it to another step.
        if (_welcome is null)
        {
            ShellSeams seams = _services.Seams;
            _welcome = new WelcomeViewModel(
                Model,
                _services.Pairing,
                _services.Clipboard,
                _services.Clock,
                seams.TryIt,
                seams.Startup,
                Alerts,
                _dispatcher);
            _welcome.Finished += (_, _) => EndWelcome();
            // Every property change rechecks capture exclusion, since which step shows the code
            // can change at any time.
            _welcome.PropertyChanged += (_, _) => UpdateCaptureExclusion();
            _mainWindow.ShowWelcome(new WelcomeView { DataContext = _welcome });
        }

        _welcome.GoTo(step);
    }

    internal WelcomeViewModel? Welcome => _welcome;

    internal MainWindow? MainWindow => _mainWindow;

    internal IAlertPresenter AlertPresenter => Alerts;

    /// <summary>Returns to the window's own pages once first run ends.</summary>
    private void EndWelcome()
    {
        _mainWindow?.HideWelcome();
        _welcome?.Dispose();
        // Cleared so OpenMainWindow no longer resumes it and PresentPairing falls back to the
        // dialog.
        _welcome = null;
        // With first run gone no code is on screen, so the exclusion is lifted.
        UpdateCaptureExclusion();
    }

    /// <summary>The main window's close box: hides the window, suspends first run and
    /// shows the first-close notice once.</summary>
    private void OnHideRequested()
    {
        // Hiding suspends first run, so no pairing code keeps rendering off screen.
        _welcome?.Suspend();
        _mainWindow?.Hide();
        // The flag is saved before the notice is posted, so a second close in the meantime cannot
        // queue a second notice.
        if (!Model.Settings.CloseNoticeShown)
        {
            Model.UpdateSettings(settings => settings with { CloseNoticeShown = true });
            // Posted rather than re-entering the close: hiding must return in this pass.
            _dispatcher.Post(ShowFirstCloseNotice);
        }
        MainWindowHidden?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>One prompt that introduces tray mode; raised on a queued frame because
    /// it must wait for the hide to return.</summary>
    internal void ShowFirstCloseNotice()
    {
        // 1 opens the taskbar settings page, 2 quits; any other answer dismisses the notice.
        switch (Alerts.Show(AppAlerts.FirstClose()))
        {
            case 1:
                _services.Seams.Launcher.Open("ms-settings:taskbar");
                break;
            case 2:
                Quit();
                break;
        }
    }

    private void OnModelChanged(object? sender, EventArgs eventArgs)
    {
        _mainWindow?.SetConnectedCount(Model.Connected.Count);
    }

    /// <summary>Excludes the main window from screen capture while first run shows a
    /// pairing code, and lifts the exclusion otherwise.</summary>
    private void UpdateCaptureExclusion()
    {
        if (_mainWindow is not null)
        {
            ScreenCaptureExclusion.Apply(
                _mainWindow, !_options.Demo && _welcome is { ShowsPairingCode: true });
        }
    }

    private Window? ActiveWindow()
    {
        // Only a window that is both active and visible counts, so a hidden but still active
        // window cannot own an alert.
        Window? active = _application.Windows.OfType<Window>()
            .FirstOrDefault(window => window.IsActive && window.IsVisible);
        if (active is not null)
        {
            return active;
        }

        // No window of ours is focused right now; the main window is the fallback
        // owner while it is visible.
        return _mainWindow is { IsVisible: true } ? _mainWindow : null;
    }

    private static ShellPage Page(
        ShellPageId id,
        string titleId,
        SymbolRegular icon,
        bool footer,
        Key? shortcut,
        Type viewType,
        Func<FrameworkElement> create)
    {
        // Titles are resolved once when the pages are built, so a language change later does not
        // retitle them.
        return new ShellPage(id, Strings.Get(titleId), icon, footer, shortcut, viewType, create);
    }

    private static void Present(Window window)
    {
        ForegroundWindow.Bring(window);
    }
}
