using Evlebex.Core.Output;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Typing;

namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// The composed Windows typing engine: one fresh <see cref="KeystrokeTypingEngine"/> per run, wrapping a
/// per-run decorator that counts every Core-reported unit.
/// </summary>
public sealed class WindowsTypingEngine : ITypingEngine
{
    public const int FocusMovingKeySettleMilliseconds = 20;

    private readonly IKeyInjector _injector;
    private readonly IClipboardPaste? _clipboard;
    private readonly IClock _clock;
    private readonly TypingEngineOptions _options;

    public WindowsTypingEngine(IKeyInjector injector, IClipboardPaste? clipboard, IClock clock, TypingEngineOptions? options = null)
    {
        _injector = injector;
        _clipboard = clipboard;
        _clock = clock;
        _options = options ?? new TypingEngineOptions { FocusMovingKeySettleMilliseconds = FocusMovingKeySettleMilliseconds };
    }

    /// <inheritdoc />
    public async ValueTask<TypingResult> ExecuteAsync(IReadOnlyList<OutputAction> actions, TextDelivery delivery, int characterDelayMilliseconds, TypingCheck check, CancellationToken cancellationToken)
    {
        Run run = new(_injector, _clipboard);
        // The Run serves as the clipboard only when one exists, so Core sees no paste path without
        // a clipboard.
        KeystrokeTypingEngine inner = new(run, _clipboard is null ? null : run, _clock, _options);
        try
        {
            return await inner.ExecuteAsync(actions, delivery, characterDelayMilliseconds, check, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            // Once text has been placed, the user's clipboard is restored even if the paste failed
            // partway.
            if (run.PlacedText) _clipboard?.ScheduleRestore();
            TypingFailureException? failure = exception as TypingFailureException;
            // An exception that is not a typing failure is reported as failed input.
            return new TypingResult(failure?.Reason ?? StopReason.InputFailed, run.Units, run.ClipboardNotRestored);
        }
    }

    /// <summary>Counts every Core-reported unit. Composed on top of, never inside, <see cref="SendInputKeyInjector"/>'s own unit counter, so idle detection keeps working.</summary>
    private sealed class Run : IKeyInjector, IClipboardPaste
    {
        private readonly IKeyInjector _injector;
        private readonly IClipboardPaste? _clipboard;
        private int _pastedCharacters;

        public Run(IKeyInjector injector, IClipboardPaste? clipboard)
        {
            _injector = injector;
            _clipboard = clipboard;
        }

        public int Units { get; private set; }

        public bool PlacedText { get; private set; }

        public bool ClipboardNotRestored { get; private set; }

        public void PostCharacter(string grapheme)
        {
            _injector.PostCharacter(grapheme);
            Units++;
        }

        public void PostKey(OutputKey key)
        {
            _injector.PostKey(key);
            Units++;
        }

        public void PostPasteChord()
        {
            _injector.PostPasteChord();
            // A paste adds the character count of the last placed text, so units match typed
            // characters however the text was delivered.
            Units += _pastedCharacters;
        }

        public bool Place(string text)
        {
            bool restored = _clipboard!.Place(text);
            PlacedText = true;
            // One failed restore marks the whole run; the flag is never cleared.
            ClipboardNotRestored |= !restored;
            // The chord pastes the whole text at once; its characters are counted once the chord is sent.
            _pastedCharacters = KeystrokeTypingEngine.CountCharacters(text);
            return restored;
        }

        public void ScheduleRestore() => _clipboard!.ScheduleRestore();
    }
}
