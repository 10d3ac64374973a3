using Evlebex.AppModel.Platform;
using Evlebex.Core.Settings;
using Evlebex.Protocol.Receiver;
using Evlebex.Windows.Input;

namespace Evlebex.Windows.Host;

/// <summary>
/// What a hosting process supplies: where settings live and which instance it is.
/// Everything else has the production default, so a test or a probe can stay honest
/// about what it changed.
/// </summary>
public sealed record WindowsHostOptions
{
    /// <summary>Where settings, diagnostics, and the pairing store live.</summary>
    public AppPaths? Paths { get; init; }

    /// <summary>Reported in the handshake and the diagnostic log; absent, the running program's version.</summary>
    public string? AppVersion { get; init; }

    /// <summary>Where the process's own wrappers report what they could not handle.</summary>
    public IDiagnosticLog Log { get; init; } = NullDiagnosticLog.Instance;

    /// <summary>
    /// The single-instance gate, supplied by a process that owns one. Absent, this
    /// instance always becomes the owner.
    /// </summary>
    public AppInstance? Instance { get; init; }

    /// <summary>Overrides receiver limits for tests without changing production policy.</summary>
    public Func<ReceiverConfiguration, ReceiverConfiguration>? ConfigureReceiver { get; init; }

    /// <summary>Overrides the native keyboard scheduler for hermetic UI automation.</summary>
    public WindowsInputOptions? InputOptions { get; init; }
}
