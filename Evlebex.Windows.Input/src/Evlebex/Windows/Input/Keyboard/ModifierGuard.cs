using System.Diagnostics;
using Evlebex.Core.Pipeline;
using Windows.Win32;

namespace Evlebex.Windows.Input.Keyboard;

/// <summary>The real modifier state, read through user32.</summary>
internal sealed class Win32ModifierState : IModifierState
{
    // Shift, Ctrl, Alt and both Windows keys.
    private static readonly ushort[] Modifiers = [VirtualKeys.Shift, VirtualKeys.Control, VirtualKeys.Menu, VirtualKeys.LeftWindows, VirtualKeys.RightWindows];

    /// <inheritdoc />
    public bool IsAnyModifierDown()
        => Modifiers.Any(key => PInvoke.GetAsyncKeyState(key) < 0);
}

/// <summary>
/// Waits for any Shift/Ctrl/Alt/Win to be up before a unit goes out. Modifiers are checked, not
/// synthesised - this never sends key-up defensively, because a modifier that looks held while physically
/// up would swallow the next stroke instead.
/// </summary>
internal sealed class ModifierGuard
{
    private readonly IModifierState _state;
    private readonly TimeSpan _timeout;
    private readonly TimeSpan _pollInterval;
    private readonly Action<TimeSpan> _sleep;
    private readonly Func<long> _timestamp;

    public ModifierGuard(IModifierState state, TimeSpan timeout, TimeSpan pollInterval, Action<TimeSpan>? sleep = null, Func<long>? timestamp = null)
    {
        _state = state;
        _timeout = timeout;
        _pollInterval = pollInterval;
        _sleep = sleep ?? Thread.Sleep;
        _timestamp = timestamp ?? Stopwatch.GetTimestamp;
    }

    /// <summary>True when no modifier is down and typing may proceed; false when one stayed down past the timeout.</summary>
    public bool WaitForRelease()
    {
        // The common case returns at once without reading the clock.
        if (!_state.IsAnyModifierDown()) return true;

        long started = _timestamp();
        // A check follows every sleep, so a release during the final interval still counts; the
        // timeout can overrun by up to one poll interval.
        while (Stopwatch.GetElapsedTime(started, _timestamp()) < _timeout)
        {
            _sleep(_pollInterval);
            if (!_state.IsAnyModifierDown()) return true;
        }
        return false;
    }
}
