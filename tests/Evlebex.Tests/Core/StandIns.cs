using Evlebex.Core.App;
using Evlebex.Core.Output;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Core.Targets;
using Evlebex.Core.Typing;

namespace Evlebex.Tests.Core;

/// <summary>Stands in for SendInput: records what would have been typed.</summary>
internal sealed class RecordingKeyInjector : IKeyInjector
{
    public List<string> Posted { get; } = [];
    public void PostCharacter(string grapheme) => Posted.Add(grapheme);
    public void PostKey(OutputKey key) => Posted.Add(key.Glyph());
    /// <summary>
    /// The paste chord is recorded as "^V" so tests can tell it from typed text.
    /// </summary>
    public void PostPasteChord() => Posted.Add("^V");
}

/// <summary>Stands in for the Windows clipboard: text only, with a change counter.</summary>
internal sealed class MemoryClipboard(string? text) : IClipboard
{
    public string? Text { get; private set; } = text;
    public long SequenceNumber { get; private set; }
    public List<string> Written { get; } = [];
    /// <summary>
    /// A null text is captured as "", so restoring it sets Text to "" rather than null.
    /// </summary>
    public ClipboardSnapshot Capture() => new(Text ?? "");
    /// <summary>
    /// Every write, clear and restore bumps SequenceNumber, so a change made after a capture shows
    /// up as a different count.
    /// </summary>
    public void WritePrivateText(string text) { Text = text; Written.Add(text); SequenceNumber++; }
    public void Clear() { Text = null; SequenceNumber++; }
    /// <summary>
    /// The cast holds only for snapshots made by this class's Capture.
    /// </summary>
    public void Restore(ClipboardSnapshot snapshot) { Text = (string)snapshot.Data; SequenceNumber++; }
}

/// <summary>Stands in for the Windows focus probe, the HUD countdown and the input method.</summary>
internal sealed class Desk : IFocusProbe, INoticePresenter, IInputMethodController
{
    /// <summary>
    /// Notepad, with process id 42, is the default target, and the block list permits it.
    /// </summary>
    public AppIdentity? Foreground { get; set; } = new(42, "Notepad", [AppIdentifiers.Exe("notepad.exe")]);
    public SecureInputKind? SecureInput { get; set; }
    public bool PasswordField { get; set; }
    public bool CountdownProceeds { get; set; } = true;
    public List<CountdownNotice> Countdowns { get; } = [];

    /// <summary>
    /// Own process id 1 differs from every target here, so no test types into this process.
    /// </summary>
    public int OwnProcessId => 1;
    public bool IsInputAllowed() => true;
    public SecureInputKind? GetSecureInput() => SecureInput;
    public AppIdentity? GetForegroundApp() => Foreground;
    /// <summary>
    /// Both return null, so the application name used comes only from AppIdentity.
    /// </summary>
    public int? GetFocusOwnerProcessId() => null;
    public string? GetApplicationName(int processId) => null;
    public bool IsPasswordFieldFocused() => PasswordField;

    public Task<bool> CountdownAsync(CountdownNotice notice, CancellationToken cancellationToken)
    {
        Countdowns.Add(notice);
        // Records the notice and answers at once, so no test waits on a countdown.
        return Task.FromResult(CountdownProceeds);
    }

    public void CancelCountdown() { }

    public ValueTask<InputMethodInfo> GetCurrentAsync(CancellationToken cancellationToken) => new(InputMethodInfo.Unknown);
    /// <summary>
    /// The input method is never reported as needing a switch.
    /// </summary>
    public ValueTask<InputMethodSwitch> SwitchToEnglishAsync(CancellationToken cancellationToken) => new(InputMethodSwitch.NotNeeded);
    public ValueTask RestoreAsync(CancellationToken cancellationToken) => ValueTask.CompletedTask;
}

/// <summary>Stands in for the HUD, tray and sound player.</summary>
internal sealed class Silent : IScanPresenter, ISoundPlayer
{
    public void ShowResult(ScanPresentation presentation) { }
    public void FlashTray(TrayFlash flash) { }
    public void Play(SoundCue cue, SoundStyle style) { }
}

/// <summary>The pipeline as the program composes it, with Windows replaced by the stand-ins.</summary>
internal sealed class PipelineRig
{
    public Desk Desk { get; } = new();
    public RecordingKeyInjector Keys { get; } = new();
    public MemoryClipboard Clipboard { get; } = new("user's text");
    public RuntimeState Runtime { get; }
    public OutputPipeline Pipeline { get; }

    public PipelineRig(AppSettings? settings = null, bool deviceEnabled = true)
    {
        // Without explicit settings the rig types at Fast speed.
        Runtime = new RuntimeState(settings ?? new AppSettings { TypingSpeed = TypingSpeed.Fast });
        // A zero restore delay puts the user's clipboard back as soon as the delay completes.
        var swap = new ClipboardSwap(Clipboard, SystemClock.Instance, TimeSpan.Zero);
        // Desk serves as focus probe, notice presenter and input method controller; the enabled
        // check ignores which device asks.
        Pipeline = new OutputPipeline(Runtime.AsPipelineState(_ => deviceEnabled), Desk, Desk,
            new KeystrokeTypingEngine(Keys, swap, SystemClock.Instance), Desk, SystemClock.Instance);
    }

    /// <summary>
    /// A fresh Guid per call, so no two scans share an id.
    /// </summary>
    public static ScanInput Scan(string code = "abc") => new(Guid.NewGuid(), code, "ean13", DateTimeOffset.UtcNow);

    public static DeviceRef Device { get; } = new("device-1", "Phone");

    public Task<PipelineOutcome> ProcessAsync(string code = "abc") => Pipeline.ProcessAsync(Scan(code), Device);
}
