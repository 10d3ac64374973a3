using System.Globalization;
using System.IO;
using Evlebex.AppModel;
using Evlebex.AppModel.Platform;
using Evlebex.AppModel.Receiver;
using Evlebex.Core.App;
using Evlebex.Core.IO;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Core.Typing;
using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Receiver;
using Evlebex.Windows.Host.Adapters;
using Evlebex.Windows.Input;
using Evlebex.Windows.Input.Clipboard;
using Evlebex.Windows.Input.Focus;
using Evlebex.Windows.Platform.Discovery;
using Evlebex.Windows.Platform.Firewall;
using Evlebex.Windows.Platform.Hotkeys;
using Evlebex.Windows.Platform.Instance;
using Evlebex.Windows.Platform.Network;
using Evlebex.Windows.Platform.Power;
using Evlebex.Windows.Platform.Security;
using Evlebex.Windows.Platform.Sounds;
using Evlebex.Windows.Platform.Startup;

namespace Evlebex.Windows.Host;

/// The Windows composition root: every adapter built full in one place, handed to the model as
/// interfaces.
///
/// Paths and options are injectable so tests stay out of the real support folder.
public sealed class WindowsAppHost : IAsyncDisposable, IDisposable
{
    public const string IdentityFileName = "identity.bin";
    public const string DevicesFileName = "devices.bin";

    readonly HostPresenters _presenters;
    readonly IDiagnosticLog _log;
    readonly AppInstance? _instance;
    readonly SystemEventsRelay _systemEvents;
    readonly List<IDisposable> _owned;
    bool _isShutDown;
    bool _listensForHandOffs;

    /// <summary>
    /// An int rather than a bool so Interlocked.Exchange can let only the first DisposeAsync call
    /// run.
    /// </summary>
    int _isDisposed;

    WindowsAppHost(
        ReceiverController controller,
        AppPaths paths,
        HostServices services,
        SystemEventsRelay systemEvents,
        HostPresenters presenters,
        WindowsHostOptions options,
        List<IDisposable> owned)
    {
        Controller = controller;
        Paths = paths;
        Services = services;
        _systemEvents = systemEvents;
        _presenters = presenters;
        _log = options.Log;
        _instance = options.Instance;
        _owned = owned;
    }

    /// The lifecycle controller GUI consumers hold onto.
    public ReceiverController Controller { get; }

    public AppPaths Paths { get; }

    /// The focus check used by the start checks' Focus Assist row.
    public WindowsFocusProbe FocusProbe => Services.Input.FocusProbe;

    internal HostServices Services { get; }

    internal IReadOnlyList<IDisposable> OwnedServices => _owned;

    public static WindowsAppHost Create(HostPresenters presenters, WindowsHostOptions? options = null)
    {
        ArgumentNullException.ThrowIfNull(presenters);
        options ??= new WindowsHostOptions();
        var paths = options.Paths ?? DefaultPaths();

        // Runs before any service is built; a locked folder is only logged, so creation goes on.
        PrepareSupportFolder(paths, options.Log);

        var owned = new List<IDisposable>();
        try
        {
            // Every service Compose creates is added to owned as it is built, so if a later step
            // throws, the ones already built are disposed here.
            return Compose(presenters, options, paths, owned);
        }
        catch
        {
            DisposeAll(owned, options.Log);
            throw;
        }
    }

    /// The per-user settings locations the app writes to.
    public static AppPaths DefaultPaths() =>
        Evlebex.Core.Settings.AppPaths.ForLocalAppData(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

    /// Starts the controller and, once it has started, listens for handoffs from other copies.
    public async Task<bool> StartAsync()
    {
        ObjectDisposedException.ThrowIf(Volatile.Read(ref _isDisposed) != 0, this);
        if (_isShutDown)
            return false;

        // ConfigureAwait(true) returns to the UI thread, where _isShutDown and _listensForHandOffs
        // are read and set without a lock.
        var started = await Controller.BootstrapAsync().ConfigureAwait(true);
        // Shutdown may have run while bootstrapping; subscribing after it would leave a handler
        // that Shutdown never removes.
        if (started && !_isShutDown && !_listensForHandOffs && _instance is not null)
        {
            _listensForHandOffs = true;
            // Subscribing only after the controller has started means a request from another copy
            // waits in the inbox until the model can present it.
            _instance.RequestReceived += OnHandOff;
        }
        return started;
    }

    /// Reports the end of the session, then shuts down.
    public void NotifySessionEnding()
    {
        _systemEvents.RaiseSessionEnding();
        Shutdown();
    }

    /// Notify SystemEvents of a wall-clock time change (Windows broadcasts this via the message
    /// loop; the host app can call it from its window proc).
    public void NotifyTimeChanged() => _systemEvents.RaiseTimeChanged();

    /// Stops listening for handoffs and shuts the controller down.
    public void Shutdown()
    {
        if (_isShutDown)
            return;

        // Set before unsubscribing and shutting the controller down, so a handoff already posted
        // to the dispatcher sees it and does nothing.
        _isShutDown = true;
        if (_listensForHandOffs)
            _instance!.RequestReceived -= OnHandOff;
        Controller.Shutdown();
    }

    public void Dispose()
    {
        // Shutdown runs here on the calling thread, before the dispose work moves to the thread
        // pool.
        Shutdown();
        // The controller's disposal waits for in-flight model work, which an STA foreground may own,
        // so it runs off any message pump: the threadpool is always free.
        Task.Run(() => DisposeAsync().AsTask()).GetAwaiter().GetResult();
    }

    public async ValueTask DisposeAsync()
    {
        // A second call, including the one Dispose makes, returns at once.
        if (Interlocked.Exchange(ref _isDisposed, 1) != 0)
            return;

        Shutdown();
        try
        {
            await Controller.DisposeAsync().ConfigureAwait(false);
        }
        finally
        {
            // Owned services are disposed even when the controller's disposal throws.
            DisposeAll(_owned, _log);
        }
    }

    /// Presents pairing or the main window for a handoff, unless the host is shutting down.
    internal void HandleHandOff(HandOffRequest request)
    {
        // A handoff posted before shutdown can run after it; it is dropped then.
        if (_isShutDown)
            return;

        if (request.Kind == HandOffKind.OpenPairing)
            Controller.PresentPairing();
        else
            Controller.OpenMainWindow();
    }

    /// The pipe reports on its own threads: the model and its windows are not, so it is marshalled
    /// onto the UI thread through the presenters' dispatcher.
    void OnHandOff(object? sender, HandOffRequest request) =>
        _presenters.Dispatcher.Post(() => HandleHandOff(request));

    static void PrepareSupportFolder(AppPaths paths, IDiagnosticLog log)
    {
        try
        {
            ProtectedFolder.Apply(paths.Support);
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            // The host continues so settings can still be read and written if the folder is
            // temporarily locked.
            log.Record(DiagnosticEvent.SupportFolderNotPrepared, exception.HResult);
        }
    }

    static WindowsAppHost Compose(
        HostPresenters presenters,
        WindowsHostOptions options,
        AppPaths paths,
        List<IDisposable> owned)
    {
        // The file being run, so the at-logon entry the toggle installs launches this copy and not
        // another one elsewhere.
        var executable = Environment.ProcessPath
            ?? throw new InvalidOperationException("The path of the running program is unknown.");

        // Registers a service for disposal as soon as it is created, so a failure partway through
        // Compose disposes only what exists.
        T Own<T>(T service) where T : IDisposable
        {
            owned.Add(service);
            return service;
        }

        var input = Own(new WindowsInputServices(options: options.InputOptions));
        var clipboard = Own(new Win32Clipboard());
        var sound = Own(new ScanSoundPlayer());
        var power = Own(new Windows.Platform.Power.KeepAwake());
        var hotKey = Own(new GlobalHotkey());
        var networkChange = Own(new NetworkChangeMonitor());
        // A resume from suspend is passed on to the model as a system event.
        var powerResume = Own(new PowerResumeMonitor());
        var advertiser = Own(new DnsSdAdvertiser());
        // Not owned: it holds no resources to dispose.
        var systemEvents = new SystemEventsRelay();
        // The relay is created before this handler is added, so a resume is passed on only once
        // the relay exists.
        powerResume.Resumed += (_, _) => systemEvents.RaiseResumed();
        var advertising = new DnsSdAdvertiserAdapter(advertiser);
        var localNetwork = new LocalNetworkReader();
        var files = new DiskFileSystem();
        var csvFiles = new WindowsCsvFileSystem(files);
        var protector = new DpapiSecretProtector();
        var storage = new StorageServices
        {
            Files = files,
            CsvFiles = csvFiles,
            // Identity and paired devices are kept side by side in the support folder, both
            // protected with DPAPI.
            Identity = new FileIdentityStorage(Path.Combine(paths.Support, IdentityFileName), protector),
            Devices = new FileDeviceStorage(Path.Combine(paths.Support, DevicesFileName), protector),
            EnsureSupportFolder = ProtectedFolder.Apply,
        };
        var services = new HostServices(input, power, hotKey, advertiser, csvFiles);

        // The receiver's configuration passes through the options' hook when one is given.
        var configureReceiver = options.ConfigureReceiver;
        // Without a hook the factory is the plain Create; with one, every configuration passes
        // through the hook before the engine is created.
        ReceiverEngineFactory engineFactory =
            configureReceiver is null
                ? ReceiverServerEngine.Create
                : (identity, configuration, ledger, handlers) =>
                    ReceiverServerEngine.Create(identity, configureReceiver(configuration), ledger, handlers);

        var controller = new ReceiverController(new ControllerServices
        {
            Paths = paths,
            Clock = input.Clock,
            AppVersion = options.AppVersion ?? DefaultAppVersion(),
            Log = options.Log,

            Storage = storage,

            Output = new OutputServices
            {
                Focus = input.FocusProbe,
                Typing = input.TypingEngine,
                InputMethods = input.InputMethods,
                Notices = presenters.Notices,
                Sound = sound,
                RestoreClipboard = input.ClipboardSwap.RestoreNow,
            },

            Platform = new PlatformServices
            {
                Dispatcher = presenters.Dispatcher,
                Alerts = presenters.Alerts,
                Hud = presenters.Hud,
                Network = new NetworkEnvironmentAdapter(
                    LocalNetworkReader.ComputerName,
                    localNetwork.ReadAddresses,
                    OnNetworkChanged(networkChange),
                    options.Log),
                Advertiser = advertising,
                Firewall = new FirewallMonitorAdapter(
                    new FirewallStatusReader(executable).ReadAsync,
                    () => advertising.Port,
                    OnNetworkChanged(networkChange)),
                Clipboard = clipboard,
                Power = new PowerRequestsAdapter(power),
                HotKey = new HotKeyAdapter(hotKey),
                LaunchAtLogin = new LaunchAtLoginAdapter(new LaunchAtLogin(executable), executable),
                SystemEvents = systemEvents,
            },

            EngineFactory = engineFactory,
        });

        return new WindowsAppHost(controller, paths, services, systemEvents, presenters, options, owned);
    }

    /// Subscribes each given action to the monitor's change notifications.
    static Action<Action> OnNetworkChanged(NetworkChangeMonitor monitor) =>
        changed => monitor.Changed += (_, _) => changed();

    static string DefaultAppVersion()
    {
        // Only Major.Minor.Build are kept; Build is -1 when the version has only two parts, so it
        // is raised to 0, giving "2.3.0" for version 2.3.
        var version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version;
        return version is null
            ? "1.0.0"
            : string.Create(CultureInfo.InvariantCulture, $"{version.Major}.{version.Minor}.{Math.Max(version.Build, 0)}");
    }

    static void DisposeAll(List<IDisposable> owned, IDiagnosticLog log)
    {
        // Disposed in the reverse order of creation.
        for (var index = owned.Count - 1; index >= 0; index--)
        {
            try
            {
                // Reverse order lets services built later, which may use earlier ones, be disposed
                // first.
                owned[index].Dispose();
            }
            // A failure is recorded rather than left to escape.
            catch (Exception exception) when (exception is not OutOfMemoryException)
            {
                log.Record(DiagnosticEvent.UnexpectedFailure, exception.HResult);
            }
        }
    }
}
