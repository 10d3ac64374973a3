/*
 * Binds one system-wide key chord to a message-only window that lives on its own thread, and
 * raises Pressed when that chord is hit. Register and Unregister run their Win32 calls on the
 * window thread through Invoke, which blocks the caller. Meanwhile _gate serializes callers and
 * guards _registered. WM_HOTKEY reaches OnMessage on the window thread, and OnMessage only posts
 * to an event pump whose callback raises Pressed, so OnMessage never calls handlers itself.
 */
using System.Runtime.InteropServices;
using Evlebex.Windows.Platform.Messaging;
using Evlebex.Windows.Platform.Support;
using Windows.Win32;

namespace Evlebex.Windows.Platform.Hotkeys;

public readonly record struct HotkeyRegistration(HotkeyStatus Status, int ErrorCode = 0) {
    /// <summary>
    /// ErrorCode stays 0 on success; on failure it carries the Win32 error from RegisterHotKey, or
    /// 87 for a chord with no key.
    /// </summary>
    public bool Succeeded => Status == HotkeyStatus.Registered;
}

/// <summary>A single process-global hotkey registered on a dedicated message-window thread.</summary>
public sealed class GlobalHotkey : IDisposable {
    /// <summary>
    /// Every registration uses this one id, so at most one chord is bound at a time and OnMessage
    /// matches presses by it.
    /// </summary>
    private const uint Identifier = 1;
    private const nuint HotkeyMessage = PInvoke.WM_HOTKEY;
    private const int ErrorHotkeyAlreadyRegistered = 1409;
    private const int ErrorInvalidParameter = 87;

    private readonly EventPump<bool> _presses;
    private readonly MessageWindow _window;
    private readonly object _gate = new();
    private HotkeyChord? _registered;

    public GlobalHotkey() {
        _presses = new EventPump<bool>(_ => Pressed?.Invoke(this, EventArgs.Empty));
        _window = new MessageWindow("Evlebex hotkey", OnMessage);
    }

    public event EventHandler? Pressed;

    public HotkeyChord? Registered {
        get { lock (_gate) return _registered; }
    }

    /// <summary>Atomically replaces the registration; a failed replacement removes the previous binding.</summary>
    public HotkeyRegistration Register(HotkeyChord chord) {
        lock (_gate) {
            return _window.Invoke(window => {
                // The previous binding is released before the new chord is checked, so a chord
                // with VirtualKey 0 leaves nothing registered and returns Failed with error 87.
                ReleaseRegistered(window);
                if (chord.VirtualKey == 0) {
                    return new HotkeyRegistration(HotkeyStatus.Failed, ErrorInvalidParameter);
                }
                // MOD_NOREPEAT is OR-ed into the caller's modifiers so that holding the chord down
                // does not send repeated WM_HOTKEY messages.
                if (PInvoke.RegisterHotKey(window, (int)Identifier,
                        (global::Windows.Win32.UI.Input.KeyboardAndMouse.HOT_KEY_MODIFIERS)((uint)chord.Modifiers | (uint)global::Windows.Win32.UI.Input.KeyboardAndMouse.HOT_KEY_MODIFIERS.MOD_NOREPEAT),
                        chord.VirtualKey)) {
                    _registered = chord;
                    return new HotkeyRegistration(HotkeyStatus.Registered);
                }
                var error = Marshal.GetLastPInvokeError();
                // Only the already-registered error maps to AlreadyInUse; any other error becomes
                // Failed with its code kept.
                return new HotkeyRegistration(error == ErrorHotkeyAlreadyRegistered
                    ? HotkeyStatus.AlreadyInUse : HotkeyStatus.Failed, error);
            });
        }
    }

    public void Unregister() {
        lock (_gate) {
            _window.Invoke(window => {
                ReleaseRegistered(window);
                return 0;
            });
        }
    }

    public void Dispose() {
        try {
            // Invoke throws ObjectDisposedException when the window thread is gone; swallowing it
            // lets the window and the pump still be released.
            Unregister();
        } catch (ObjectDisposedException) {
        }
        _window.Dispose();
        _presses.Complete();
    }

    private void ReleaseRegistered(global::Windows.Win32.Foundation.HWND window) {
        if (_registered is not null) {
            PInvoke.UnregisterHotKey(window, (int)Identifier);
            _registered = null;
        }
    }

    private void OnMessage(uint message, nuint wParam, nint lParam) {
        if (message == HotkeyMessage && wParam == Identifier) {
            _presses.Post(true);
        }
    }
}
