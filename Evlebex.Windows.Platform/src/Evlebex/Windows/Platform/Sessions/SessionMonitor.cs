using Evlebex.Windows.Platform.Messaging;
using Evlebex.Windows.Platform.Support;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.RemoteDesktop;

namespace Evlebex.Windows.Platform.Sessions;

/// <summary>Reports whether a physical session can currently see or hear a scan.</summary>
public sealed class SessionMonitor : IDisposable
{
    /// <summary>
    /// Zero is the flag value for notifications about this session only.
    /// </summary>
    private const uint NotifyForThisSession = 0;
    private readonly EventPump<SessionEvent> _events;
    private readonly MessageWindow _window;
    private readonly object _gate = new();
    private SessionState _state;

    /// <summary>Registers for Terminal Services session-change messages.</summary>
    public SessionMonitor()
    {
        // Changed is raised from the pump, not from the window callback, so handlers never run
        // while _gate is held.
        _events = new EventPump<SessionEvent>(change => Changed?.Invoke(this, change));
        MessageWindow? window = null;
        try
        {
            window = new MessageWindow("Evlebex session", OnMessage);
            // Registration runs through Invoke, on the thread that owns the window, because
            // notifications go to the window that registered.
            window.Invoke(handle =>
            {
                if (!PInvoke.WTSRegisterSessionNotification(handle, NotifyForThisSession))
                {
                    throw new Win32Exception(Marshal.GetLastPInvokeError());
                }
                return 0;
            });
            // The query runs after registration, so a change that arrives in between is applied on
            // top of the queried state rather than lost.
            lock (_gate)
            {
                _state = SessionStates.Query();
            }
            _window = window;
        }
        catch
        {
            // If construction fails, the window and the pump are shut down here because Dispose
            // will never run.
            window?.Dispose();
            _events.Complete();
            throw;
        }
    }

    /// <summary>Emits changes after state and ownership have been captured.</summary>
    public event EventHandler<SessionEvent>? Changed;

    /// <summary>The last synchronously queried or notified physical-session state.</summary>
    public SessionState State
    {
        get { lock (_gate) return _state; }
    }

    internal MessageWindow Window => _window;

    /// <summary>Unregisters before disposing; post-dispose unregistration has no owning window.</summary>
    public void Dispose()
    {
        try
        {
            // Unregistration has to happen before the window is destroyed, since it needs the
            // window handle. An ObjectDisposedException means the window is already gone and there
            // is nothing left to unregister.
            _window.Invoke(window =>
            {
                PInvoke.WTSUnRegisterSessionNotification(window);
                return 0;
            });
        }
        catch (ObjectDisposedException)
        {
        }
        _window.Dispose();
        _events.Complete();
    }

    private void OnMessage(uint message, nuint wParam, nint lParam)
    {
        _ = lParam;
        // Values outside SessionChange are dropped before the cast, so Apply only ever sees known
        // changes.
        if (message != MessageWindow.WTSSessionChange ||
            !Enum.IsDefined((SessionChange)(int)wParam))
        {
            return;
        }
        SessionChange change = (SessionChange)(int)wParam;
        // Updating the state and posting inside one lock keeps events in the same order as the
        // state changes and matching the state they carry.
        lock (_gate)
        {
            _state = SessionStates.Apply(_state, change);
            _events.Post(new SessionEvent(change, _state));
        }
    }
}

/// <summary>An opaque Windows session message and the state after applying it.</summary>
/// <param name="Change">The operating-system session notification.</param>
/// <param name="State">The state after applying the notification.</param>
public sealed record SessionEvent(SessionChange Change, SessionState State);

/// <summary>The two states that decide ringer and view eligibility.</summary>
/// <param name="IsLocked">The console session is locked.</param>
/// <param name="IsDisconnected">The physical session is disconnected.</param>
public readonly record struct SessionState(bool IsLocked, bool IsDisconnected)
{
    /// <summary>True when both audible and visible delivery are meaningful.</summary>
    public bool IsInteractive => !IsLocked && !IsDisconnected;
}

internal static class SessionStates
{
    /// <summary>
    /// The session id 0xFFFFFFFF selects the session of the calling process.
    /// </summary>
    private const uint CurrentSession = 0xFFFFFFFF;
    private const int LockedFlag = 0; // WTS_SESSIONSTATE_LOCK.

    /// <summary>
    /// Connect and disconnect change only IsDisconnected, and lock and unlock change only IsLocked.
    /// Any other change leaves the state unchanged.
    /// </summary>
    public static SessionState Apply(SessionState state, SessionChange change) => change switch
    {
        SessionChange.Lock => state with { IsLocked = true },
        SessionChange.Unlock => state with { IsLocked = false },
        SessionChange.ConsoleDisconnect or SessionChange.RemoteDisconnect => state with { IsDisconnected = true },
        SessionChange.ConsoleConnect or SessionChange.RemoteConnect => state with { IsDisconnected = false },
        _ => state,
    };

    /// <summary>Queries WTSSessionInfoEx for the current session.</summary>
    public static unsafe SessionState Query()
    {
        PWSTR buffer;
        uint length;
        // If the query fails or the buffer is too small, the result is default, which means
        // unlocked and connected.
        if (!PInvoke.WTSQuerySessionInformation(default, CurrentSession,
            WTS_INFO_CLASS.WTSSessionInfoEx, &buffer, &length) ||
            length < sizeof(WTSINFOEXW))
        {
            return default;
        }
        try
        {
            var info = (WTSINFOEXW*)buffer.Value;
            // Only Level 1 data has a layout this code can read. Any other level falls back to
            // default.
            if (info->Level != 1)
            {
                return default;
            }
            WTSINFOEX_LEVEL1_W level = info->Data.WTSInfoExLevel1;
            return new SessionState(level.SessionFlags == LockedFlag,
                level.SessionState == WTS_CONNECTSTATE_CLASS.WTSDisconnected);
        }
        finally
        {
            // The buffer is freed only when the query succeeded, because every earlier return
            // exits before the try block.
            PInvoke.WTSFreeMemory(buffer.Value);
        }
    }
}
