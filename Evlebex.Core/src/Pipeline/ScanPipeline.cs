using Evlebex.Core.Output;
using Evlebex.Core.Settings;
using Evlebex.Core.Targets;

namespace Evlebex.Core.Pipeline;

/// <summary>
/// What happened to one decode, in the words the log and readout need: the kind
/// of note and, for an interruption, how many units went out before it.
/// </summary>
public readonly record struct LogNote(LogNoteKind Kind, int After = 0)
{
    /// <summary>
    /// The fixed notes carry After as zero, and being record structs they compare by value, so a
    /// note built with new for the same kind equals the shared instance.
    /// </summary>
    public static LogNote PastedForInputMethod { get; } = new(LogNoteKind.PastedForInputMethod);
    public static LogNote BlockedList { get; } = new(LogNoteKind.BlockedList);
    public static LogNote NotAllowed { get; } = new(LogNoteKind.NotAllowed);
    public static LogNote FocusElsewhere { get; } = new(LogNoteKind.FocusElsewhere);
    public static LogNote OwnApp { get; } = new(LogNoteKind.OwnApp);
    public static LogNote AppSwitched { get; } = new(LogNoteKind.AppSwitched);
    public static LogNote ElevatedTarget { get; } = new(LogNoteKind.ElevatedTarget);
    public static LogNote SecureDesktop { get; } = new(LogNoteKind.SecureDesktop);
    public static LogNote ModifierHeld { get; } = new(LogNoteKind.ModifierHeld);
    /// <summary>
    /// Can be set alongside a delivered value: the value went out but the clipboard held something
    /// else afterwards, which TypingResult reports separately from its stop reason.
    /// </summary>
    public static LogNote ClipboardNotRestored { get; } = new(LogNoteKind.ClipboardNotRestored);

    /// <summary>
    /// The only note that carries a count: the number of units posted before the interruption, so
    /// the log can show how far the value got.
    /// </summary>
    public static LogNote Interrupted(int after) => new(LogNoteKind.Interrupted, after);
}

/// <summary>
/// What one pipeline run did. The decision says where the value went; the
/// note, when there is one, says why, for the log and the readout.
/// </summary>
public sealed record PipelineOutcome(
    ScanDecision Decision,
    string? TargetName = null,
    LogNote? Note = null,
    bool IsRetryable = false,
    string? TypedText = null);

/// <summary>
/// Overrides applied to one batch or profile run, over the settings that are in force.
/// </summary>
public sealed record PipelineOverrides
{
    /// <summary>No overrides: the settings' configuration, the most recent device.</summary>
    public static PipelineOverrides None { get; } = new();

    /// <summary>An output template to use instead of the configured one.</summary>
    public OutputTemplate? Template { get; init; }

    /// <summary>A notice mode to use instead of the configured one.</summary>
    public NoticeMode? Notice { get; init; }

    /// <summary>A target policy to use instead of the configured one.</summary>
    public TargetPolicy? TargetPolicy { get; init; }

    /// <summary>Whether the own-surface safety interlock is lifted for this run.</summary>
    public bool AllowsSelfTarget { get; init; }

    /// <summary>Whether the given device is used instead of the most recent one.</summary>
    public bool UsesGivenDevice { get; init; }
}

/// <summary>
/// How one decode is sent out, resolved once from the settings that were in
/// force when its session began. A decode in flight is never affected by a
/// setting changed after that session.
/// </summary>
public sealed record OutputConfiguration(
    OutputMode Mode,
    OutputTemplate Template,
    OutputOptions Options,
    int CharacterDelayMilliseconds,
    InputMethodBehavior InputMethodBehavior,
    NoticeMode Notice,
    TargetPolicy TargetPolicy)
{
    /// <summary>
    /// The configuration in force, read from the settings now. Batch runs
    /// snapshot this once at their start; batch overrides may replace
    /// fields of the copy, never of the settings.
    /// </summary>
    public static OutputConfiguration From(AppSettings settings) => new(
        settings.OutputMode,
        settings.Template,
        settings.OutputOptions,
        TypingSpeeds.CharacterDelayMilliseconds(settings.TypingSpeed),
        settings.InputMethodBehavior,
        settings.Notice,
        settings.TargetPolicy);
}

/// <summary>What the notice shows while counting down.</summary>
public sealed record CountdownNotice(int Seconds, string TargetName, string DeviceName, bool IsBatch);

/// <summary>What one delivery did.</summary>
public sealed record TypingResult(StopReason? StopReason, int UnitsPosted, bool ClipboardNotRestored = false)
{
    /// <summary>
    /// A delivery counts as completed exactly when no stop reason was recorded, whatever the units
    /// posted; a zero-unit result with no stop reason still reads as completed.
    /// </summary>
    public bool Completed => StopReason is null;
}
