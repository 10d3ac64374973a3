using System.Collections.Concurrent;
using Evlebex.AppModel;
using Evlebex.AppModel.Platform;
using Evlebex.AppModel.Receiver;
using Evlebex.Core.App;
using Evlebex.Core.Collections;
using Evlebex.Core.IO;
using Evlebex.Core.Output;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Core.Targets;
using Evlebex.Core.Typing;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Records;

namespace Evlebex.Tests.AppModel;

/// <summary>
/// A ReceiverController put together as WindowsAppHost.Compose does: the real receiver server (through a
/// ReceiverEngineFactory that binds loopback on a free port), the real Core pipeline, CSV logger, state
/// and settings stores on a temporary folder; stand-ins only for the Windows services.
/// </summary>
internal sealed class ControllerHarness : IAsyncDisposable
{
    public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

    /// <summary>
    /// Each harness gets its own temporary folder, which DisposeAsync deletes recursively.
    /// </summary>
    public readonly string Folder = Directory.CreateTempSubdirectory("evlebex-appmodel-").FullName;
    public readonly UiThread Ui = new();
    public readonly Injector Keys = new();
    public readonly Advertiser Advertising = new();
    public readonly HotKey Hotkey = new();
    public readonly SystemEvents Events = new();
    public readonly ReceiverController Controller;
    public AppPaths Paths => new(Folder);

    public ControllerHarness()
    {
        var files = new DiskFileSystem();
        var clock = SystemClock.Instance;
        // The controller is created on the UI thread, like every later call the harness makes on
        // it.
        Controller = Ui.Invoke(() => new ReceiverController(new ControllerServices
        {
            Paths = Paths,
            Clock = clock,
            Storage = new StorageServices
            {
                Files = files,
                CsvFiles = files,
                Identity = new FileIdentityStorage(Path.Combine(Folder, "identity.bin"), SecretProtector.None),
                Devices = new FileDeviceStorage(Path.Combine(Folder, "devices.json"), SecretProtector.None),
            },
            Output = new OutputServices
            {
                Focus = new Focus(),
                Typing = new KeystrokeTypingEngine(Keys, null, clock),
                InputMethods = new InputMethods(),
                Notices = new Notices(),
                Sound = new Sounds(),
            },
            Platform = new PlatformServices
            {
                Dispatcher = Ui,
                Alerts = new Alerts(),
                Hud = new Hud(),
                Network = new Network(),
                Advertiser = Advertising,
                Firewall = new Firewall(),
                Clipboard = new Clipboard(),
                Power = new Power(),
                HotKey = Hotkey,
                LaunchAtLogin = new LoginItem(),
                SystemEvents = Events,
            },
            // As WindowsHostOptions.ConfigureReceiver does: the real server, on loopback and a free port.
            EngineFactory = (identity, configuration, ledger, handlers) => ReceiverServerEngine.Create(
                identity, configuration with { Port = 0, LoopbackOnly = true }, ledger, handlers),
        }));
    }

    /// <summary>Bootstraps and starts pairing, as the pairing sheet does; returns the link shown.</summary>
    public async Task<string> StartPairingAsync()
    {
        Assert.True(await Ui.InvokeAsync(Controller.BootstrapAsync).WaitAsync(Timeout));
        await Ui.InvokeAsync(Controller.StartPairingAsync).WaitAsync(Timeout);
        var pairing = Controller.Snapshot.Pairing;
        Assert.Equal(PairingPhase.ShowingCode, pairing?.Phase);
        return pairing!.Link!;
    }

    /// <summary>Types the phone's approval code into the approval the controller shows, then allows it.</summary>
    public async Task ApproveAsync(string code)
    {
        await Until(() => Controller.Snapshot.Approval is not null);
        var approval = Controller.Snapshot.Approval!;
        Ui.Invoke(() =>
        {
            // Both calls run in one posted action, so nothing else on the UI thread runs between
            // setting the code and allowing.
            Controller.SetApprovalCode(approval.Id, code);
            Controller.AllowApproval(approval.Id);
        });
    }

    public static async Task Until(Func<bool> condition)
    {
        // Polls every 20 ms and fails the test once Timeout has passed with the condition still
        // false.
        var deadline = DateTime.UtcNow + Timeout;
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < deadline, "timed out");
            await Task.Delay(20);
        }
    }

    public async ValueTask DisposeAsync()
    {
        // The controller is disposed through the queue before it is closed, because its awaits
        // still post continuations there. Posting after Ui.Dispose throws, since
        // BlockingCollection rejects Add after CompleteAdding.
        await Ui.InvokeAsync(async () => await Controller.DisposeAsync()).WaitAsync(Timeout);
        Ui.Dispose();
        Directory.Delete(Folder, recursive: true);
        Assert.Empty(Ui.Failures);
    }

    /// <summary>An ordered single-thread dispatcher with its SynchronizationContext, like the UI thread.</summary>
    internal sealed class UiThread : SynchronizationContext, IUiDispatcher, IDisposable
    {
        readonly BlockingCollection<Action> _queue = new();

        /// <summary>What escaped a posted action, as the UI thread's unhandled-exception handler would see it.</summary>
        public readonly ConcurrentQueue<Exception> Failures = new();

        public UiThread()
        {
            new Thread(() =>
            {
                // Lets awaits inside controller code resume on this same thread, in queue order,
                // as they would on a real UI thread.
                SetSynchronizationContext(this);
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    // Failures collects exceptions from plain Post calls and
                    // SynchronizationContext posts. DisposeAsync asserts that none occurred.
                    try { action(); }
                    catch (Exception failure) { Failures.Enqueue(failure); }
                }
            }) { IsBackground = true }.Start();
        }

        public void Post(Action action) => _queue.Add(action);
        public override void Post(SendOrPostCallback callback, object? state) => _queue.Add(() => callback(state));
        /// <summary>
        /// Runs on the thread pool, outside the queue, so it has no ordering relative to posted
        /// actions and its exceptions never reach Failures.
        /// </summary>
        public void RunInBackground(Action action) => Task.Run(action);

        /// <summary>
        /// Blocks the caller until the work has run on the UI thread. Called from the UI thread
        /// itself, it waits behind its own action and fails with a TimeoutException after Timeout.
        /// </summary>
        public T Invoke<T>(Func<T> work) => InvokeAsync(() => Task.FromResult(work())).WaitAsync(Timeout).GetAwaiter().GetResult();
        public void Invoke(Action work) => Invoke(() => { work(); return 0; });

        public Task<T> InvokeAsync<T>(Func<Task<T>> work)
        {
            // Without RunContinuationsAsynchronously, SetResult would run the awaiting test code
            // inline on the UI thread, holding up every action queued behind it.
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The async lambda becomes an async void Action. Because the thread installed this
            // context, its awaits resume as new queue entries. Failures go to the returned task,
            // not to Failures.
            Post(async () =>
            {
                try { result.SetResult(await work()); }
                catch (Exception failure) { result.SetException(failure); }
            });
            return result.Task;
        }

        public Task InvokeAsync(Func<Task> work) => InvokeAsync(async () => { await work(); return 0; });

        /// <summary>
        /// No new actions are accepted. The thread finishes the ones already queued and then exits.
        /// </summary>
        public void Dispose() => _queue.CompleteAdding();
    }

    internal sealed class Injector : IKeyInjector
    {
        public readonly ConcurrentQueue<string> Typed = new();
        public string Text => string.Concat(Typed);
        public void PostCharacter(string grapheme) => Typed.Enqueue(grapheme);
        public void PostKey(OutputKey key) => Typed.Enqueue($"<{key}>");
        public void PostPasteChord() => Typed.Enqueue("<paste>");
    }

    sealed class Focus : IFocusProbe
    {
        static readonly AppIdentity Target = new(4242, "Notepad", EquatableArray.Create("exe:notepad.exe"));
        public int OwnProcessId => 1;
        public bool IsInputAllowed() => true;
        public SecureInputKind? GetSecureInput() => null;
        public AppIdentity GetForegroundApp() => Target;
        public int? GetFocusOwnerProcessId() => Target.ProcessId;
        public string? GetApplicationName(int processId) => Target.Name;
        public bool IsPasswordFieldFocused() => false;
    }

    sealed class InputMethods : IInputMethodController
    {
        public ValueTask<InputMethodInfo> GetCurrentAsync(CancellationToken cancellationToken) => new(InputMethodInfo.Unknown);
        public ValueTask<InputMethodSwitch> SwitchToEnglishAsync(CancellationToken cancellationToken) => new(InputMethodSwitch.NotNeeded);
        public ValueTask RestoreAsync(CancellationToken cancellationToken) => default;
    }

    sealed class Notices : INoticePresenter
    {
        public Task<bool> CountdownAsync(CountdownNotice notice, CancellationToken cancellationToken) => Task.FromResult(true);
        public void CancelCountdown() { }
    }

    sealed class Sounds : ISoundPlayer
    {
        public void Play(SoundCue cue, SoundStyle style) { }
    }

    sealed class Alerts : IAlertPresenter
    {
        public Task<AlertChoice> ShowAsync(AlertRequest request) => Task.FromResult(AlertChoice.Ok);
    }

    sealed class Hud : IHudPresenter
    {
        public void ShowResult(ScanPresentation presentation) { }
        public void ShowPauseChanged(bool paused, string chord) { }
    }

    sealed class Network : INetworkEnvironment
    {
        public string GetComputerName() => "TESTPC";
        public IReadOnlyList<InterfaceAddress> GetAddresses() => [];
        public event Action? Changed { add { } remove { } }
    }

    internal sealed class Advertiser : IServiceAdvertiser
    {
        public ServiceRegistration? Registration;
        public bool Throws;
        /// <summary>
        /// The throw expression is evaluated before the assignment, so a refused Start leaves
        /// Registration unchanged.
        /// </summary>
        public void Start(ServiceRegistration registration) =>
            Registration = Throws ? throw new InvalidOperationException("advertising refused") : registration;
        public void Stop() => Registration = null;
        public event Action<bool>? Failed { add { } remove { } }
    }

    sealed class Firewall : IFirewallMonitor
    {
        public Task<FirewallState> QueryAsync(CancellationToken cancellationToken) => Task.FromResult(FirewallState.Allowed);
        public event Action? Changed { add { } remove { } }
    }

    sealed class Clipboard : IClipboard
    {
        public long SequenceNumber { get; private set; }
        public ClipboardSnapshot Capture() => new("");
        /// <summary>
        /// Every write bumps SequenceNumber, so code that compares sequence numbers sees a change.
        /// </summary>
        public void WritePrivateText(string text) => SequenceNumber++;
        public void Clear() => SequenceNumber++;
        public void Restore(ClipboardSnapshot snapshot) => SequenceNumber++;
    }

    sealed class Power : IPowerRequests
    {
        public IDisposable? Begin(bool preventSystemSleep, string reason) => null;
    }

    internal sealed class HotKey : IGlobalHotKey
    {
        public Action? Pressed;
        /// <summary>
        /// The callback is kept so a test can invoke Pressed to simulate the chord.
        /// </summary>
        public bool Register(string chord, Action pressed) { Pressed = pressed; return true; }
        public void Unregister() => Pressed = null;
    }

    sealed class LoginItem : ILaunchAtLogin
    {
        public LoginItemState State => LoginItemState.Disabled;
        public LaunchLocation Location => LaunchLocation.Normal;
        public void SetEnabled(bool enabled) { }
    }

    internal sealed class SystemEvents : ISystemEvents
    {
        public event Action? SessionEnding;
        public event Action? Resumed { add { } remove { } }
        public event Action? TimeChanged { add { } remove { } }
        /// <summary>
        /// Raises SessionEnding as the system would when the session ends.
        /// </summary>
        public void EndSession() => SessionEnding?.Invoke();
    }
}
