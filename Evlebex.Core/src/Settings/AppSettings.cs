using System.IO;

using Evlebex.Core.Collections;
using Evlebex.Core.Output;
using Evlebex.Core.Targets;

namespace Evlebex.Core.Settings;

/// <summary>An inclusive integer range with clamping, for the rate and code-length limits.</summary>
public readonly record struct IntRange(int Min, int Max)
{
    /// <summary>
    /// Clamps below Min first, then above Max, so with Min 1 and Max 20 a value of 0 becomes 1 and
    /// 35 becomes 20. If Min were above Max the result would always be Max.
    /// </summary>
    public int Clamp(int value) => Math.Min(Math.Max(value, Min), Max);
}

/// <summary>
/// Every user setting (SETTINGS-SPEC sections 2 to 7). One immutable snapshot with<br/>
/// with-expressions in exactly the places the macOS `AppSettings` uses them - there the type<br/>
/// is also `Codable` with `decodeIfPresent` fallbacks per field, so an older `settings.json`<br/>
/// fills the missing fields with defaults; the per-field JSON tolerance here is that one<br/>
/// behavior. `ShowInTaskbar` is set at startup (the macOS `activationPolicy` analog) and lives<br/>
/// here so every codec writes the same file.
/// </summary>
public sealed record AppSettings
{
    /// <summary>Application header: the menu-bar app shows in the taskbar; flip off for background-only.</summary>
    public bool ShowInTaskbar { get; init; } = true;
    /// <summary>Application header: on the Windows default of <see cref="HudMode.Always"/>, no system sound is played.</summary>
    public SoundStyle SoundStyle { get; init; } = SoundStyle.Off;
    /// <summary>Section 2: screen-edge HUD, quietest first.</summary>
    public HudMode HudMode { get; init; } = HudMode.Always;
    /// <summary>Section 2: hold the power assertion while the device is connected (Windows keeps the display awake).</summary>
    public bool KeepAwakeWhileConnected { get; init; }
    /// <summary>Section 2: Ctrl+Alt+Win+P, registered disabled until a scanner connects, retried at launch while empty.</summary>
    public string PauseHotkey { get; init; } = WindowsDefaults.PauseHotkey;

    /// <summary>Section 3: barcode then enter, barcode then tab, or barcode alone.</summary>
    public OutputMode OutputMode { get; init; } = OutputMode.Type;
    /// <summary>Section 3, and what the menu bar read shows. The lossy read: any token change saves as "Custom".</summary>
    public OutputTemplate Template { get; init; } = OutputTemplate.BarcodeEnter;
    /// <summary>
    /// Maps to a per-character delay through CharacterDelayMilliseconds, so Normal adds 4 ms after
    /// every typed character.
    /// </summary>
    public TypingSpeed TypingSpeed { get; init; } = TypingSpeed.Normal;
    /// <summary>
    /// The default pastes the text when an input method that cannot type ASCII is active.
    /// </summary>
    public InputMethodBehavior InputMethodBehavior { get; init; } = InputMethodBehavior.PasteText;
    public LineBreakHandling LineBreaks { get; init; } = LineBreakHandling.Remove;
    public OutputCharacterSet CharacterSet { get; init; } = OutputCharacterSet.Unicode;
    /// <summary>Section 3: the literal GS01 replacement, covering the one-and-two-character counts.</summary>
    public string? GroupSeparatorReplacement { get; init; }
    public bool Uppercase { get; init; }

    /// <summary>Section 4.</summary>
    public NoticeMode Notice { get; init; } = NoticeMode.Batches;
    /// <summary>Section 4: the macOS bundle IDs become Windows executable names (divergence 8).</summary>
    public EquatableArray<string> BlockedApps { get; init; } = BlockListDefaults.Windows.Entries;
    public bool AllowlistMode { get; init; }
    /// <summary>
    /// Empty by default, so turning on AllowlistMode before anything is added gives a TargetPolicy
    /// built from an empty allow list.
    /// </summary>
    public EquatableArray<string> AllowedApps { get; init; } = EquatableArray.Create<string>();
    /// <summary>Section 4: over the limit, the excess drops outright - never queued or resent.</summary>
    public int MaxScansPerSecond { get; init; } = RateBurst;
    /// <summary>
    /// The default rate limit and the upper bound of ScansPerSecondRange share this one constant.
    /// </summary>
    public const int RateBurst = 20;
    /// <summary>Section 4.</summary>
    public int MaxCodeLength { get; init; } = OutputOptions.DefaultMaxBarcodeLength;

    /// <summary>Section 5.</summary>
    public bool CsvEnabled { get; init; } = true;
    /// <summary>Section 5: empty means the Desktop, a platform fact absent from the file.</summary>
    public string CsvFolderPath { get; init; } = string.Empty;

    /// <summary>The runtime half of the pause: persisted so it survives a restart, deliberately NOT created disabled.</summary>
    public bool Paused { get; init; }

    /// <summary>The welcome window's one-time gate (SETTINGS-SPEC section 6, shipped).</summary>
    public bool WelcomeCompleted { get; init; }
    /// <summary>The one-time close notice: the first close hides rather than quits.</summary>
    public bool CloseNoticeShown { get; init; }

    /// <summary>
    /// Tied to RateBurst, so the default MaxScansPerSecond of 20 is also the top of the range, and
    /// raising RateBurst moves both.
    /// </summary>
    public static readonly IntRange ScansPerSecondRange = new(1, RateBurst);
    /// <summary>
    /// Holds the default MaxCodeLength of 512; a stored 8 clamps to 16 and a stored 10000 clamps to
    /// 4096.
    /// </summary>
    public static readonly IntRange CodeLengthRange = new(16, 4096);

    /// <summary>
    /// The output formatter's view of this snapshot. The clamps live in <see cref="OutputOptions"/>.
    /// </summary>
    public OutputOptions OutputOptions => new()
    {
        GroupSeparatorReplacement = GroupSeparatorReplacement,
        LineBreaks = LineBreaks,
        CharacterSet = CharacterSet,
        Uppercase = Uppercase,
        MaxBarcodeLength = MaxCodeLength,
    };

    /// <summary>The scan pipeline's application filter.</summary>
    public TargetPolicy TargetPolicy =>
        AllowlistMode ? TargetPolicy.AllowList(AllowedApps) : TargetPolicy.BlockList(BlockedApps);

    /// <summary>
    /// Which section 5 enabled-state entry this configuration is; null when it is Custom - the lossy<br/>
    /// read whose write-back <see cref="TemplateFor"/> reproduces exactly.
    /// </summary>
    public AfterScanPreset? AfterScanPreset =>
        Template == OutputTemplate.BarcodeEnter ? Settings.AfterScanPreset.Enter
        : Template == OutputTemplate.BarcodeTab ? Settings.AfterScanPreset.Tab
        : Template == OutputTemplate.BarcodeOnly ? Settings.AfterScanPreset.None
        : null;

    /// <summary>
    /// This is the inverse of AfterScanPreset, so a preset always reads back as itself. A value
    /// cast from an undefined integer throws rather than falling back to a template.
    /// </summary>
    public static OutputTemplate TemplateFor(AfterScanPreset preset) => preset switch
    {
        Settings.AfterScanPreset.Enter => OutputTemplate.BarcodeEnter,
        Settings.AfterScanPreset.Tab => OutputTemplate.BarcodeTab,
        Settings.AfterScanPreset.None => OutputTemplate.BarcodeOnly,
        _ => throw new ArgumentOutOfRangeException(nameof(preset)),
    };

    /// <summary>Defaults whose block list comes from the platform's effective list (macOS section 1 divergence 11).</summary>
    public static AppSettings DefaultsWith(BlockListDefaults blockList) =>
        new() { BlockedApps = blockList.Entries };
}

/// <summary>The Windows tables (Divergences.md Platform-fact tables).</summary>
public static class WindowsDefaults
{
    /// <summary>Sacrificial F23 is never exposed, on either platform.</summary>
    public const string PauseHotkey = "Ctrl+Alt+Win+P";

    /// <summary>No system-sound catalog is enumerable (divergence 5), so Windows keeps one "alternative" style.</summary>
    public const SoundStyle AlternativeSoundStyle = SoundStyle.WindowsSounds;

    /// <summary>The Windows data folder and single-instance identity leaf.</summary>
    public const string AppId = "com.obbeno.evlebex.windows";

    /// <summary>
    /// The block list Windows ships with. An operator who wants Passwords blocked adds<br/>
    /// "WinStore.App.exe" - never "Passwords.exe" (divergence 8).
    /// </summary>
    public static BlockListDefaults BlockList => BlockListDefaults.Windows;
}
