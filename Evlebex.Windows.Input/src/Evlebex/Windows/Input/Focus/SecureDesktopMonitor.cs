using Evlebex.Core.Pipeline;

namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// Determines when no usable ordinary desktop owns this process's scan stream. Session control state is
/// deliberately fail-open: WTS query races must not stand down a usable desktop, while an inaccessible,
/// absent, or foreign input desktop stands down.
/// </summary>
internal sealed class SecureDesktopMonitor
{
    private readonly ISecureDesktopApi _api;

    public SecureDesktopMonitor(ISecureDesktopApi api, SessionState session)
    {
        _api = api;
        Session = session;
        // An undetermined query reports connected, so startup never stands down on a WTS failure
        // alone.
        session.Initialize(api.IsSessionConnected());
    }

    public SessionState Session { get; }

    /// <summary>
    /// Any failed check stands down; the cheap session flag is evaluated first and short-circuits
    /// the desktop calls.
    /// </summary>
    public SecureInputKind? Check() => Session.IsActive && _api.CanOpenInputDesktop() && _api.InputDesktopIsOurs()
        ? null
        : SecureInputKind.SecureDesktop;
}

/// <summary>
/// Session lock and connection state, updated from session change notifications. Initialize marks
/// disconnected only when the initial snapshot shows disconnection.
/// </summary>
internal sealed class SessionState
{
    internal const uint ConsoleConnect = 1;
    internal const uint ConsoleDisconnect = 2;
    internal const uint RemoteConnect = 3;
    internal const uint RemoteDisconnect = 4;
    internal const uint SessionLock = 7;
    internal const uint SessionUnlock = 8;

    private int _locked;
    private int _disconnected;

    /// <summary>
    /// Lock and disconnection are tracked separately, so unlocking a disconnected session keeps it
    /// inactive.
    /// </summary>
    public bool IsActive => Volatile.Read(ref _locked) == 0 && Volatile.Read(ref _disconnected) == 0;

    public void Apply(uint sessionEvent)
    {
        // Unlisted session events leave both flags unchanged.
        switch (sessionEvent)
        {
            case SessionLock:
                Volatile.Write(ref _locked, 1);
                break;
            case SessionUnlock:
                Volatile.Write(ref _locked, 0);
                break;
            case ConsoleDisconnect:
            case RemoteDisconnect:
                Volatile.Write(ref _disconnected, 1);
                break;
            case ConsoleConnect:
            case RemoteConnect:
                Volatile.Write(ref _disconnected, 0);
                break;
        }
    }

    /// <summary>
    /// Only the disconnection flag is set here; lock state starts as unlocked.
    /// </summary>
    public void Initialize(bool isConnected) => Volatile.Write(ref _disconnected, isConnected ? 0 : 1);
}
