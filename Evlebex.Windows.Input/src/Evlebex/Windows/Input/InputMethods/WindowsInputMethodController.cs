using Evlebex.Core.Pipeline;
using Evlebex.Windows.Input.Keyboard;
using Evlebex.Windows.Input.Focus;

namespace Evlebex.Windows.Input.InputMethods;

/// <summary>Switches the foreground Windows input method to English and puts it back afterwards.</summary>
public sealed class WindowsInputMethodController : IInputMethodController, IDisposable
{
    /// <summary><c>PRIMARYLANGID</c> of ENGLISH, the shared low ten bits of <c>LANGID</c> and <c>LCID</c>.</summary>
    private const ushort EnglishPrimaryLanguage = 9;

    private readonly IImeApi _api;
    private readonly IClock _clock;
    private readonly InputMethodOptions _options;
    private readonly TypingActivity? _typing;
    private readonly object _lock = new();
    private Replaced? _replaced;

    /// <summary>Creates a controller using the Win32 IME.</summary>
    /// <param name="clock">Pipeline time.</param>
    /// <param name="options">Switching policy.</param>
    public WindowsInputMethodController(IClock? clock = null, InputMethodOptions? options = null)
        : this(clock, options, null)
    {
    }

    /// <summary>Creates a controller with the recent-typing signal.</summary>
    /// <param name="clock">Pipeline time.</param>
    /// <param name="options">Switching policy.</param>
    /// <param name="typing">Typing the window attributed to the target.</param>
    internal WindowsInputMethodController(IClock? clock, InputMethodOptions? options, TypingActivity? typing)
        : this(new Win32ImeApi(Win32WindowApi.Instance), clock ?? new SystemClock(), options ?? new InputMethodOptions(), typing)
    {
    }

    /// <summary>Creates a controller around the given IME boundary.</summary>
    /// <param name="api">Windows IME boundary.</param>
    /// <param name="clock">Pipeline time.</param>
    /// <param name="options">Switching policy.</param>
    /// <param name="typing">Typing the window attributed to the target.</param>
    internal WindowsInputMethodController(
        IImeApi api,
        IClock clock,
        InputMethodOptions options,
        TypingActivity? typing = null)
    {
        _api = api;
        _clock = clock;
        _options = options;
        _typing = typing;
    }

    /// <inheritdoc />
    public ValueTask<InputMethodInfo> GetCurrentAsync(CancellationToken cancellationToken)
    {
        var reading = Read();
        if (reading is null)
        {
            return ValueTask.FromResult(InputMethodInfo.Unknown);
        }

        var (target, profile, imeWindow, mode) = reading;
        var isInputMethod = reading.IsInputMethod;
        var id = isInputMethod && profile?.IsInputProcessor == true
            ? profile.Id
            : $"hkl:{target.Layout:X8}";
        var displayName = isInputMethod && profile?.Description is { Length: > 0 } description
            ? description
            : _api.GetLanguageName(ImeClassifier.LanguageOf(target.Layout));
        return ValueTask.FromResult(new InputMethodInfo(id, displayName, reading.IsAsciiCapable));
    }

    /// <inheritdoc />
    public async ValueTask<InputMethodSwitch> SwitchToEnglishAsync(CancellationToken cancellationToken)
    {
        // A switch that is still in place owns the saved state, so a second call reports English
        // rather than overwriting what RestoreAsync must put back.
        lock (_lock)
        {
            if (_replaced is not null)
            {
                return InputMethodSwitch.NotNeeded;
            }
        }

        var reading = Read();
        if (reading is null || !reading.IsInputMethod || reading.IsAsciiCapable)
        {
            return InputMethodSwitch.NotNeeded;
        }

        // The typing count is sampled before switching so RestoreWait counts only units typed
        // while English was in force.
        var replaced = new Replaced(reading.Target, reading.ImeWindow, reading.Mode, _typing?.Units ?? 0);
        // The state is published before any change is made, so a concurrent RestoreAsync can take
        // it and undo a partial switch.
        lock (_lock)
        {
            _replaced = replaced;
        }

        try
        {
            if (await TryAsync(replaced, cancellationToken).ConfigureAwait(false))
            {
                return InputMethodSwitch.Switched;
            }
        }
        catch (OperationCanceledException)
        {
            // A cancelled switch may have changed the mode or layout already, so it is undone
            // before the cancellation propagates.
            await UndoAsync(TakeReplaced()).ConfigureAwait(false);
            throw;
        }

        // Every attempt failed or timed out; whatever was half applied is put back and the state
        // cleared.
        await UndoAsync(TakeReplaced()).ConfigureAwait(false);
        return InputMethodSwitch.Failed;
    }

    /// <inheritdoc />
    public async ValueTask RestoreAsync(CancellationToken cancellationToken)
    {
        // Taking the state clears it first, so two restores never undo the same switch twice.
        var replaced = TakeReplaced();
        if (replaced is null)
        {
            return;
        }

        try
        {
            // Text typed just before the restore may still be in the target's queue; the wait lets
            // it land under English first.
            await _clock.DelayAsync(RestoreWait(replaced), cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // The pipeline is stopping. Put the input method back before exiting.
        }

        await UndoAsync(replaced).ConfigureAwait(false);
    }

    /// <summary>Maps the typing the window attributed to the target while the method was replaced into a wait.</summary>
    /// <param name="replaced">The state taken at switch time.</param>
    /// <returns>The wait, never more than <see cref="InputMethodOptions.MaxRestoreDelay"/>.</returns>
    private TimeSpan RestoreWait(Replaced replaced)
    {
        // Clamped at zero so a counter that moved backwards never shortens the base delay.
        // Example: 2 base ms, 1 ms per unit, 30 units typed gives 32 ms, capped at
        // MaxRestoreDelay.
        var typed = Math.Max(0, (_typing?.Units ?? 0) - replaced.TypedAtSwitch);
        var wait = _options.RestoreDelay + _options.RestoreDelayPerUnit * (double)typed;
        return wait < _options.MaxRestoreDelay ? wait : _options.MaxRestoreDelay;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        (_api as IDisposable)?.Dispose();
    }

    private Reading? Read()
    {
        if (_api.GetTarget() is not { } target)
        {
            return null;
        }

        var profile = _api.GetActiveProfile();
        if (!ImeClassifier.IsInputMethod(target.Layout, profile))
        {
            // Without an IME there is no IME window or mode to read; zero and null mark that.
            return new Reading(target, profile, 0, null);
        }

        var imeWindow = _api.GetImeWindow(target.Window);
        return new Reading(target, profile, imeWindow, _api.GetMode(imeWindow));
    }

    private Replaced? TakeReplaced()
    {
        lock (_lock)
        {
            var replaced = _replaced;
            _replaced = null;
            return replaced;
        }
    }

    private async Task<bool> TryAsync(Replaced replaced, CancellationToken ct)
    {
        if (replaced.Mode is not null)
        {
            // Cheapest first: turning conversion off keeps the same IME and layout; only if that
            // does not yield ASCII input is the IME closed, then the layout replaced.
            if (_api.SetConversionMode(replaced.ImeWindow, ImeClassifier.AlphanumericMode)
                && await WaitUntilAsync(() => IsAscii(replaced), ct).ConfigureAwait(false))
            {
                return true;
            }

            if (_api.SetOpenStatus(replaced.ImeWindow, false)
                && await WaitUntilAsync(() => IsAscii(replaced), ct).ConfigureAwait(false))
            {
                return true;
            }
        }

        // Falling back to another layout is the only step that changes the layout, so only it
        // records one for UndoAsync to put back.
        if (FindEnglishLayout(replaced.Target.Layout) is { } layout
            && _api.RequestLayout(replaced.Target.Window, layout))
        {
            // The original layout is saved only after the request succeeded, so an unchanged
            // layout is never restored over the user's own choice.
            replaced.Layout = replaced.Target.Layout;
            return await WaitUntilAsync(() => IsAscii(replaced), ct).ConfigureAwait(false);
        }

        return false;
    }

    private nint? FindEnglishLayout(nint current)
    {
        foreach (var layout in _api.GetInstalledLayouts())
        {
            // Skips the current layout and IME layouts, and matches English of any region by the
            // primary language bits alone.
            if (layout != current
                && !ImeClassifier.IsInputMethodLayout(layout)
                && (ImeClassifier.LanguageOf(layout) & 0x3FF) == EnglishPrimaryLanguage)
            {
                return layout;
            }
        }

        return null;
    }

    private bool IsAscii(Replaced replaced)
    {
        // Re-read on every poll because the layout and the active profile change asynchronously
        // after a request.
        var isInputMethod = ImeClassifier.IsInputMethod(_api.GetLayout(replaced.Target.ThreadId), _api.GetActiveProfile());
        var mode = isInputMethod ? _api.GetMode(replaced.ImeWindow) : null;
        return ImeClassifier.IsAsciiCapable(isInputMethod, mode);
    }

    private async Task UndoAsync(Replaced? replaced)
    {
        if (replaced is null)
        {
            return;
        }

        // RESTORE ONLY THE LAYOUT WE CHANGED. The IME may also have worked this window before.
        if (replaced.Layout is { } layout && _api.GetLayout(replaced.Target.ThreadId) != layout)
        {
            _api.RequestLayout(replaced.Target.Window, layout);
        }

        if (replaced.Mode is not { } saved)
        {
            return;
        }

        // Open status goes back before the conversion mode; the wait then confirms both and the
        // layout, bounded by SwitchTimeout and not cancellable so a stopping pipeline still
        // restores.
        _api.SetOpenStatus(replaced.ImeWindow, saved.IsOpen);
        _api.SetConversionMode(replaced.ImeWindow, saved.Conversion);
        await WaitUntilAsync(
                () => _api.GetMode(replaced.ImeWindow) == saved
                    && (replaced.Layout is not { } l || _api.GetLayout(replaced.Target.ThreadId) == l),
                CancellationToken.None)
            .ConfigureAwait(false);
    }

    private async Task<bool> WaitUntilAsync(Func<bool> condition, CancellationToken ct)
    {
        var started = _clock.Now;
        // The condition is checked before the first delay, so a change that already took effect
        // returns at once; false means SwitchTimeout elapsed.
        while (!condition())
        {
            if (_clock.Now - started >= _options.SwitchTimeout)
            {
                return false;
            }

            await _clock.DelayAsync(_options.PollInterval, ct).ConfigureAwait(false);
        }

        return true;
    }

    /// <summary>The claims the foreground focus worker reads at one moment.</summary>
    /// <param name="Target">The foreground input claim.</param>
    /// <param name="Profile">The active TSF text processor.</param>
    /// <param name="ImeWindow">The IME’s default window, or zero without one.</param>
    /// <param name="Mode">The IME’s conversion mode; null when there is no IME.</param>
    private sealed record Reading(ImeTarget Target, TsfProfile? Profile, nint ImeWindow, ImeMode? Mode)
    {
        public bool IsInputMethod => ImeClassifier.IsInputMethod(Target.Layout, Profile);

        public bool IsAsciiCapable => ImeClassifier.IsAsciiCapable(IsInputMethod, Mode);
    }

    /// <summary>What the controller replaced on the target thread, and what it saved.</summary>
    private sealed class Replaced
    {
        public Replaced(ImeTarget target, nint imeWindow, ImeMode? mode, long typedAtSwitch)
        {
            Target = target;
            ImeWindow = imeWindow;
            Mode = mode;
            TypedAtSwitch = typedAtSwitch;
        }

        public ImeTarget Target { get; }

        public nint ImeWindow { get; }

        /// <summary>The IME mode we saved; null when the IME reported none.</summary>
        public ImeMode? Mode { get; }

        /// <summary>What the target had typed when the method left.</summary>
        public long TypedAtSwitch { get; }

        /// <summary>The layout we replaced; null when switching the IME's own mode was enough.</summary>
        public nint? Layout { get; set; }
    }
}
