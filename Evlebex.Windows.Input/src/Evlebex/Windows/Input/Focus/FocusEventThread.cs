using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Accessibility;
using Evlebex.Windows.Input.Native;

namespace Evlebex.Windows.Input.Focus;

/// <summary>The hooking thread: a pump that installs the focus hook itself, so the hook dies with the thread.</summary>
/// <remarks>The hook passes no context parameter, so the hook procedure is static and a process-wide map finds the instance.</remarks>
internal sealed partial class FocusEventThread : IDisposable
{
    /// <summary>
    /// Keyed by hook handle because the static callback gets no instance; only hooks installed here
    /// are present.
    /// </summary>
    private static readonly ConcurrentDictionary<nint, FocusEventThread> Hooks = new();

    private readonly Action<nint> _onForeground;
    private readonly Action<uint> _onSessionEvent;
    private readonly MessageThread _thread;

    private nint _hook;
    private bool _sessionRegistered;

    /// <summary>Creates and starts the pump; the hook is installed on the pump, not the caller.</summary>
    /// <param name="onForeground">Receives each hooked window’s hwnd.</param>
    /// <param name="onSessionEvent">Receives the session change reason.</param>
    public FocusEventThread(Action<nint> onForeground, Action<uint> onSessionEvent)
    {
        _onForeground = onForeground;
        _onSessionEvent = onSessionEvent;
        _thread = new MessageThread(
            "Evlebex focus events",
            Install,
            Uninstall,
            OnWindowMessage);
    }

    /// <summary>The hidden window the notifications are delivered to.</summary>
    public nint Window => _thread.Window;

    /// <summary>Whether the session notifications were registered.</summary>
    public bool SessionNotificationsRegistered => _sessionRegistered;

    /// <summary>Deregisters the session notifications, unhooks, and stops the pump.</summary>
    public void Dispose() => _thread.Dispose();

    /// <summary>The installation, run on this thread when it starts: the foreground hook and the session notifications.</summary>
    private unsafe void Install(MessageThread thread)
    {
        // Out of context, so the callback arrives through this thread's message loop.
        var hook = PInvoke.SetWinEventHook(
            PInvoke.EVENT_SYSTEM_FOREGROUND,
            PInvoke.EVENT_SYSTEM_FOREGROUND,
            default,
            (delegate* unmanaged[Stdcall]<HWINEVENTHOOK, uint, HWND, int, int, uint, uint, void>)&OnWinEvent,
            0,
            0,
            PInvoke.WINEVENT_OUTOFCONTEXT);
        if (!hook.IsNull)
        {
            _hook = (nint)hook.Value;
            Hooks[_hook] = this;
        }

        _sessionRegistered = PInvoke.WTSRegisterSessionNotification(new HWND(thread.Window), PInvoke.NOTIFY_FOR_THIS_SESSION);
    }

    /// <summary>The removal, run on this thread when it exits.</summary>
    private unsafe void Uninstall()
    {
        // Runs on the pump thread that installed them, as WinEvent hooks and session registration
        // belong to that thread's window.
        if (_sessionRegistered)
        {
            PInvoke.WTSUnRegisterSessionNotification(new HWND(_thread.Window));
        }

        if (_hook != 0)
        {
            // Removed from the map first so a callback still arriving during unhook finds no
            // instance to call.
            Hooks.TryRemove(_hook, out _);
            PInvoke.UnhookWinEvent(new HWINEVENTHOOK((void*)_hook));
        }
    }

    /// <summary>The wndproc: forwards session changes.</summary>
    private void OnWindowMessage(uint message, nuint wParam, nint lParam)
    {
        if (message == PInvoke.WM_WTSSESSION_CHANGE)
        {
            _onSessionEvent((uint)wParam);
        }
    }

    /// <summary>The out-of-context hook procedure. The thread id here may already be dead; it is never dereferenced.</summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    private static unsafe void OnWinEvent(
        HWINEVENTHOOK hook, uint eventId, HWND window, int objectId, int childId, uint threadId, uint eventTime)
    {
        try
        {
            // An unknown handle is ignored, such as an event delivered after this instance
            // unhooked.
            if (Hooks.TryGetValue((nint)hook.Value, out var instance))
            {
                instance._onForeground((nint)window.Value);
            }
        }
        catch (Exception)
        {
            // An exception must not escape an unmanaged callback.
        }
    }
}
