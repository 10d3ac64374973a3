using Evlebex.Core.Output;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Typing;
using Evlebex.Windows.Input.Focus;

namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// The production keystroke engine. It owns the activity counter the idle watchdog reads, records every
/// unit at its own success boundary, and waits for held modifiers to be released first.
/// </summary>
public sealed class SendInputKeyInjector : IKeyInjector
{
    private const int AccessDenied = 5;

    private readonly IInputSender _sender;
    private readonly KeyboardLayoutMap _layouts;
    private readonly IForegroundContext _foreground;
    private readonly ModifierGuard _modifiers;

    /// <summary>Successful injector-owned units, for the run's idle watchdog.</summary>
    internal TypingActivity Activity { get; } = new();

    public SendInputKeyInjector(KeyInjectorOptions? options = null)
    {
        options ??= new KeyInjectorOptions();
        _sender = new Win32InputSender(options.ExtraInfo);
        _layouts = new KeyboardLayoutMap(new Win32LayoutApi());
        _foreground = new WindowsForegroundContext(Win32WindowApi.Instance,
            new AppIdentityResolver(Win32WindowApi.Instance, Win32ProcessApi.Instance, FileVersionReader.Instance));
        _modifiers = new ModifierGuard(new Win32ModifierState(), options.ModifierReleaseTimeout, options.ModifierPollInterval);
    }

    internal SendInputKeyInjector(IInputSender sender, KeyboardLayoutMap layouts, IForegroundContext foreground, ModifierGuard modifiers)
    {
        _sender = sender;
        _layouts = layouts;
        _foreground = foreground;
        _modifiers = modifiers;
    }

    /// <inheritdoc />
    public void PostCharacter(string grapheme)
    {
        // Characters with no key of their own, or multi-char graphemes such as surrogate pairs,
        // fall back to Unicode keystrokes.
        ArgumentException.ThrowIfNullOrEmpty(grapheme);
        // A control character always travels as its own key, through PostKey: the mapping drew none.
        if (grapheme.Any(char.IsControl))
            throw new TypingFailureException(StopReason.InputFailed, "A control character cannot be typed as text.");

        RequireNoHeldModifier();
        IntPtr layout = _foreground.GetKeyboardLayout();
        // Only a single char can map to a key; a grapheme of two or more chars always goes as
        // Unicode input.
        KeyStroke? stroke = grapheme.Length == 1 ? _layouts.Lookup(grapheme[0], layout) : null;
        InputEvent[] events = stroke is { } plan
            ? InputPlanner.ForStroke(plan, _layouts.ScanCode(VirtualKeys.LeftShift, layout, VirtualKeys.LeftShiftScanCode))
            : InputPlanner.ForUnicode(grapheme);
        Send(events);
    }

    /// <inheritdoc />
    public void PostKey(OutputKey key)
    {
        RequireNoHeldModifier();
        KeySpec spec = KeyTable.For(key);
        Send(InputPlanner.ForKey(key, _layouts.ScanCode(spec.VirtualKey, _foreground.GetKeyboardLayout(), spec.ScanCode)));
    }

    /// <inheritdoc />
    public void PostPasteChord()
    {
        RequireNoHeldModifier();
        IntPtr layout = _foreground.GetKeyboardLayout();
        // Ctrl and V are read from the same layout, with 0x1D and 0x2F as the fallbacks for each.
        Send(InputPlanner.ForPasteChord(_layouts.ScanCode(VirtualKeys.Control, layout, VirtualKeys.ControlScanCode), _layouts.ScanCode(VirtualKeys.V, layout, VirtualKeys.VScanCode)));
    }

    private void RequireNoHeldModifier()
    {
        if (!_modifiers.WaitForRelease())
            throw new TypingFailureException(StopReason.ModifierHeld, "A Shift, Ctrl, Alt or Windows key stayed down.");
    }

    private void Send(InputEvent[] events)
    {
        SendResult result = _sender.Send(events);
        // Activity is counted only when every event of the unit was inserted, so a partial send
        // never looks like progress.
        if (result.Inserted == events.Length)
        {
            Activity.Record();
            return;
        }

        // A partial result may have inserted key-downs without their key-ups; release them so no key
        // stays held.
        InputEvent[] releases = InputPlanner.ReleasesForUnfinished(events, result.Inserted);
        if (releases.Length > 0) _sender.Send(releases);

        // Error 5 or a higher-integrity target counts as UIPI blocking; every other shortfall is
        // reported as failed input.
        bool blocked = result.ErrorCode == AccessDenied || _foreground.IsTargetHigherIntegrity();
        throw new TypingFailureException(blocked ? StopReason.InputBlocked : StopReason.InputFailed,
            $"SendInput inserted {result.Inserted} of {events.Length} events (error {result.ErrorCode}).");
    }
}
