using Evlebex.AppModel.Platform;
using Evlebex.Windows.Platform.Hotkeys;

namespace Evlebex.Windows.Host.Adapters;

/// <summary>
/// Bridges <see cref="GlobalHotkey"/>'s many-subscriber event to the single cancel action
/// the model asks for. <c>ReceiverController.Shutdown</c> calls <see cref="Unregister"/>
/// before <c>WindowsAppHost</c> disposes the <see cref="GlobalHotkey"/>, so a press that
/// arrives after shutdown finds no action and does nothing.
/// </summary>
internal sealed class HotKeyAdapter : IGlobalHotKey
{
    private readonly GlobalHotkey _hotkey;
    private readonly object _gate = new();
    private Action? _pressed;

    public HotKeyAdapter(GlobalHotkey hotkey)
    {
        _hotkey = hotkey;
        _hotkey.Pressed += OnPressed;
    }

    // Returns false when the chord text does not parse to a registrable combination, so an
    // edit to an unusable value is reported and leaves no binding in place.
    public bool Register(string chord, Action pressed)
    {
        ArgumentNullException.ThrowIfNull(pressed);
        // A chord that does not parse also drops the current binding. The old combination no
        // longer fires after a rejected edit.
        if (!HotkeyChord.TryParse(chord, out var parsed))
        {
            Unregister();
            return false;
        }

        // The callback is set before the native registration. A press that arrives during
        // registration reaches the new action, and the failure path below clears it again.
        lock (_gate)
        {
            _pressed = pressed;
        }
        // Only a combination that was actually registered may produce presses. An
        // unavailable chord, an invalid format, and the documented failure Win32 can attach
        // to an already-registered combination (ERROR_HOTKEY_ALREADY_REGISTERED) all leave
        // sending off: the operator always has a visible switch even on a combination no app
        // could own. A failure reported while the previous registration is still in place
        // must not leave the newly requested chord silently producing presses.
        if (_hotkey.Register(parsed).Succeeded)
        {
            return true;
        }
        lock (_gate)
        {
            _pressed = null;
        }
        return false;
    }

    public void Unregister()
    {
        lock (_gate)
        {
            _pressed = null;
        }
        // The callback is cleared first, so a press racing with unregistration finds null instead
        // of a stale action.
        _hotkey.Unregister();
    }

    internal void OnPressed(object? sender, EventArgs e)
    {
        Action? pressed;
        lock (_gate)
        {
            pressed = _pressed;
        }
        // The action is invoked outside the lock, so a callback that re-registers or unregisters
        // cannot deadlock on _gate.
        pressed?.Invoke();
    }
}
