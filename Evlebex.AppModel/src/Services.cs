using Evlebex.Core.App;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Core.Typing;
using Evlebex.AppModel.Platform;
using Evlebex.AppModel.Receiver;

namespace Evlebex.AppModel;

/// <summary>Every dependency the typing side needs, serving devices and file scans alike.</summary>
public sealed record OutputServices
{
    /// <summary>
    /// Required members must all be set at construction; the compiler rejects an initializer that
    /// omits one.
    /// </summary>
    public required IFocusProbe Focus { get; init; }
    public required ITypingEngine Typing { get; init; }
    public required IInputMethodController InputMethods { get; init; }
    public required INoticePresenter Notices { get; init; }
    public required ISoundPlayer Sound { get; init; }

    /// <summary>Restores whatever the user had on the clipboard before a paste injection; may be null.</summary>
    public Action? RestoreClipboard { get; init; }
}

/// <summary>The operating system, put behind protocols.</summary>
public sealed record PlatformServices
{
    /// <summary>
    /// Each platform surface is a separate member so tests can replace any one without touching the
    /// rest.
    /// </summary>
    public required IUiDispatcher Dispatcher { get; init; }
    public required IAlertPresenter Alerts { get; init; }
    public required IHudPresenter Hud { get; init; }
    public required INetworkEnvironment Network { get; init; }
    public required IServiceAdvertiser Advertiser { get; init; }
    public required IFirewallMonitor Firewall { get; init; }
    public required IClipboard Clipboard { get; init; }
    public required IPowerRequests Power { get; init; }
    public required IGlobalHotKey HotKey { get; init; }
    public required ILaunchAtLogin LaunchAtLogin { get; init; }
    public required ISystemEvents SystemEvents { get; init; }
}

/// <summary>Everything a ReceiverController is built from: one argument, in place of eight
/// loose ones, and a new dependency lands here rather than rippling through every caller.</summary>
public sealed record ControllerServices
{
    public required AppPaths Paths { get; init; }
    public required StorageServices Storage { get; init; }
    public required OutputServices Output { get; init; }
    public required PlatformServices Platform { get; init; }

    /// <summary>
    /// Defaults cover the members most tests leave alone, so a caller builds this from the four
    /// required groups and overrides only what it needs.
    /// </summary>
    public IClock Clock { get; init; } = SystemClock.Instance;
    public string AppVersion { get; init; } = "1.0.0";
    public IDiagnosticLog Log { get; init; } = NullDiagnosticLog.Instance;
    /// <summary>
    /// A delegate rather than an instance, so each controller can create a fresh engine and tests
    /// can supply their own.
    /// </summary>
    public ReceiverEngineFactory EngineFactory { get; init; } = ReceiverServerEngine.Create;
}
