/*
 * Builds an AppSettings from a SettingsDocument and writes one back, using the string names in
 * Keys for both directions. Load starts from defaults derived from the injected block list,
 * overlays each stored value that is present and parseable, migrates a stored block list from its
 * recorded version, and clamps the two numeric limits. Save writes the current values together
 * with the block list's current version, so the next Load migrates from that version. ServiceName
 * works apart from Load and Save: it reads or creates a persisted hex suffix for the advertised
 * service name.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Evlebex.Core.Collections;
using Evlebex.Core.Output;
using Evlebex.Core.Targets;

namespace Evlebex.Core.Settings;

/// <summary>
/// Loads and saves <see cref="AppSettings"/> via a <see cref="SettingsDocument"/>.
/// Unknown/missing keys fall back to defaults; the block list goes through a version
/// migration; ranges are clamped on the way in.
/// </summary>
public sealed class SettingsStore
{
    /// <summary>
    /// The block list supplies the default BlockedApps in Load, migrates stored lists, and provides
    /// the version number that Save stamps.
    /// </summary>
    private BlockListDefaults blockList;

    // Key names for the store backing (local settings container).
    public static class Keys
    {
        public const string ShowInTaskbar = "showInTaskbar";
        public const string SoundStyle = "soundStyle";
        public const string PlaySounds = "playSounds"; // legacy boolean stand-in
        public const string HudMode = "hudMode";
        public const string KeepAwake = "keepAwakeWhileConnected";
        public const string PauseHotkey = "pauseHotkey";
        public const string OutputMode = "outputMode";
        public const string Template = "outputTemplate";
        public const string TypingSpeed = "typingSpeed";
        public const string InputMethod = "inputMethodBehavior";
        public const string LineBreaks = "lineBreaks";
        public const string CharacterSet = "characterSet";
        public const string GroupSeparator = "groupSeparatorReplacement";
        public const string Uppercase = "uppercase";
        public const string Notice = "notice";
        public const string BlockedApps = "blockedApps";
        public const string BlockedAppsDefaultsVersion = "blockedAppsDefaultsVersion";
        public const string AllowlistMode = "allowlistMode";
        public const string AllowedApps = "allowedApps";
        public const string MaxScansPerSecond = "maxScansPerSecond";
        public const string MaxCodeLength = "maxCodeLength";
        public const string CsvEnabled = "csvEnabled";
        public const string CsvFolder = "csvFolderPath";
        public const string Paused = "paused";
        public const string WelcomeCompleted = "welcomeCompleted";
        public const string CloseNoticeShown = "closeNoticeShown";
        /// <summary>
        /// Only ServiceName reads and writes this key; Load and Save never touch it.
        /// </summary>
        public const string ServiceSuffix = "bonjourServiceSuffix";
    }

    public SettingsStore(BlockListDefaults blockList)
    {
        this.blockList = blockList;
    }

    /// <summary>Loads settings from <paramref name="document"/> over fall-back-to-default values.</summary>
    public AppSettings Load(SettingsDocument document)
    {
        // Defaults are built with the block list, so the default BlockedApps comes from it
        // whenever no list is stored.
        var defaults = AppSettings.DefaultsWith(blockList);
        // Each property keeps the stored value when GetBool, GetString or a parser returns
        // non-null, and otherwise takes the default. An empty PauseHotkey also falls back. When
        // soundStyle is missing or unparseable, an explicit false under playSounds gives Off,
        // while true or absent gives the default. GroupSeparatorReplacement takes the stored
        // string as is, with no default. BlockedApps and the two numeric limits are applied in
        // later steps.
        var settings = defaults with
        {
            ShowInTaskbar = document.GetBool(Keys.ShowInTaskbar) ?? defaults.ShowInTaskbar,
            SoundStyle = Parsed<SoundStyle>(document, Keys.SoundStyle)
                ?? (document.GetBool(Keys.PlaySounds) == false ? SoundStyle.Off : defaults.SoundStyle),
            HudMode = Parsed<HudMode>(document, Keys.HudMode) ?? defaults.HudMode,
            KeepAwakeWhileConnected = document.GetBool(Keys.KeepAwake) ?? defaults.KeepAwakeWhileConnected,
            PauseHotkey = document.GetString(Keys.PauseHotkey) is { Length: > 0 } hk ? hk : defaults.PauseHotkey,

            OutputMode = Parsed<OutputMode>(document, Keys.OutputMode) ?? defaults.OutputMode,
            Template = LoadTemplate(document) ?? defaults.Template,
            TypingSpeed = Parsed<TypingSpeed>(document, Keys.TypingSpeed) ?? defaults.TypingSpeed,
            InputMethodBehavior = Parsed<InputMethodBehavior>(document, Keys.InputMethod) ?? defaults.InputMethodBehavior,
            LineBreaks = LineBreakFrom(document.GetString(Keys.LineBreaks)) ?? defaults.LineBreaks,
            CharacterSet = CharacterSetFrom(document.GetString(Keys.CharacterSet)) ?? defaults.CharacterSet,
            GroupSeparatorReplacement = document.GetString(Keys.GroupSeparator),
            Uppercase = document.GetBool(Keys.Uppercase) ?? defaults.Uppercase,

            Notice = Parsed<NoticeMode>(document, Keys.Notice) ?? defaults.Notice,
            AllowlistMode = document.GetBool(Keys.AllowlistMode) ?? defaults.AllowlistMode,
            AllowedApps = document.GetStringList(Keys.AllowedApps) is { } allowed
                ? new EquatableArray<string>(allowed) : defaults.AllowedApps,
            CsvEnabled = document.GetBool(Keys.CsvEnabled) ?? defaults.CsvEnabled,
            CsvFolderPath = document.GetString(Keys.CsvFolder) ?? defaults.CsvFolderPath,

            Paused = document.GetBool(Keys.Paused) ?? defaults.Paused,
            WelcomeCompleted = document.GetBool(Keys.WelcomeCompleted) ?? defaults.WelcomeCompleted,
            CloseNoticeShown = document.GetBool(Keys.CloseNoticeShown) ?? defaults.CloseNoticeShown,
        };

        // A stored list is passed through the migration. A missing version key is treated as
        // version 1. If no list is stored, the default from the block list stays in place.
        if (document.GetStringList(Keys.BlockedApps) is { } storedList)
        {
            var version = document.GetInt(Keys.BlockedAppsDefaultsVersion) ?? 1;
            settings = settings with
            {
                BlockedApps = new EquatableArray<string>(blockList.Migrate(storedList, version)),
            };
        }

        // A stored rate is forced into ScansPerSecondRange, so an out-of-range value is clamped
        // rather than rejected. A missing key keeps the default.
        if (document.GetInt(Keys.MaxScansPerSecond) is { } perSec)
        {
            settings = settings with { MaxScansPerSecond = AppSettings.ScansPerSecondRange.Clamp(perSec) };
        }

        // The same applies here: CodeLengthRange bounds a stored maximum code length, and a
        // missing key keeps the default.
        if (document.GetInt(Keys.MaxCodeLength) is { } maxLen)
        {
            settings = settings with { MaxCodeLength = AppSettings.CodeLengthRange.Clamp(maxLen) };
        }

        return settings;
    }

    /// <summary>Saves <paramref name="settings"/> into <paramref name="document"/>.</summary>
    public void Save(AppSettings settings, SettingsDocument document)
    {
        // Save writes every key that Load reads except playSounds. Enums go through EnumWire
        // names, which are the same form that Parsed reads back.
        document.Set(Keys.ShowInTaskbar, settings.ShowInTaskbar);
        document.Set(Keys.SoundStyle, EnumWire<SoundStyle>.Name(settings.SoundStyle));
        document.Set(Keys.HudMode, EnumWire<HudMode>.Name(settings.HudMode));
        document.Set(Keys.KeepAwake, settings.KeepAwakeWhileConnected);
        document.Set(Keys.PauseHotkey, settings.PauseHotkey);

        document.Set(Keys.OutputMode, EnumWire<OutputMode>.Name(settings.OutputMode));
        // The template is stored as JSON. On the way back in, Load rejects malformed JSON or a
        // template with no barcode.
        document.SetJson(Keys.Template, settings.Template.ToJson());
        document.Set(Keys.TypingSpeed, EnumWire<TypingSpeed>.Name(settings.TypingSpeed));
        document.Set(Keys.InputMethod, EnumWire<InputMethodBehavior>.Name(settings.InputMethodBehavior));
        document.Set(Keys.LineBreaks, OutputOptionsJsonConverter.RawValue(settings.LineBreaks));
        document.Set(Keys.CharacterSet, OutputOptionsJsonConverter.RawValue(settings.CharacterSet));
        document.Set(Keys.GroupSeparator, settings.GroupSeparatorReplacement);
        document.Set(Keys.Uppercase, settings.Uppercase);

        document.Set(Keys.Notice, EnumWire<NoticeMode>.Name(settings.Notice));
        document.Set(Keys.BlockedApps, settings.BlockedApps);
        // Saving the current version means the next Load treats the stored list as already current
        // when it calls Migrate.
        document.Set(Keys.BlockedAppsDefaultsVersion, blockList.Version);
        document.Set(Keys.AllowlistMode, settings.AllowlistMode);
        document.Set(Keys.AllowedApps, settings.AllowedApps);
        document.Set(Keys.MaxScansPerSecond, settings.MaxScansPerSecond);
        document.Set(Keys.MaxCodeLength, settings.MaxCodeLength);
        document.Set(Keys.CsvEnabled, settings.CsvEnabled);
        document.Set(Keys.CsvFolder, settings.CsvFolderPath);

        document.Set(Keys.Paused, settings.Paused);
        document.Set(Keys.WelcomeCompleted, settings.WelcomeCompleted);
        document.Set(Keys.CloseNoticeShown, settings.CloseNoticeShown);
    }

    /// <summary>Returns the Bonjour service name, minting a random hex suffix on first run.</summary>
    public static string ServiceName(SettingsDocument document)
    {
        // Only an exactly four-character hex suffix is reused. Anything else, including a missing
        // key, is replaced with a new suffix.
        var suffix = document.GetString(Keys.ServiceSuffix);
        if (suffix is { Length: 4 } && suffix.All(Uri.IsHexDigit))
        {
            return "Evlebex-" + suffix;
        }

        // GetInt32(0x10000) returns 0 to 65535, and "x4" pads it to four lowercase hex digits (for
        // example 255 becomes "00ff"). The result always passes the check above on later calls.
        var generated = RandomNumberGenerator
            .GetInt32(0x10000)
            .ToString("x4", System.Globalization.CultureInfo.InvariantCulture);
        // The new suffix is written into the document so that later calls return the same name, as
        // long as the document is kept.
        document.Set(Keys.ServiceSuffix, generated);
        return "Evlebex-" + generated;
    }

    /// <summary>
    /// A null result from EnumWire, for a missing or unknown name, makes the caller in Load fall
    /// back to the default.
    /// </summary>
    private static T? Parsed<T>(SettingsDocument document, string key)
        where T : struct, Enum => EnumWire<T>.Parse(document.GetString(key));

    private static OutputTemplate? LoadTemplate(SettingsDocument document)
    {
        // A missing template key gives null, so Load uses the default template.
        var raw = document.GetJson(Keys.Template);
        if (raw is null)
        {
            return null;
        }

        try
        {
            var template = OutputTemplate.FromJson(raw);
            // A template without a barcode is discarded so that Load falls back to the default.
            // Only JsonException is caught here; any other exception from FromJson propagates out
            // of Load.
            return template.ContainsBarcode ? template : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// This is a reverse lookup. It scans every LineBreakHandling value for one whose RawValue
    /// equals the stored string. Casting to nullable lets FirstOrDefault return null when nothing
    /// matches, instead of the enum's zero value.
    /// </summary>
    private static LineBreakHandling? LineBreakFrom(string? raw) =>
        Enum.GetValues<LineBreakHandling>().Where(v => OutputOptionsJsonConverter.RawValue(v) == raw)
            .Select(v => (LineBreakHandling?)v).FirstOrDefault();

    /// <summary>
    /// The same reverse lookup is done for the character set. If two values share a raw string, the
    /// first in enum order wins.
    /// </summary>
    private static OutputCharacterSet? CharacterSetFrom(string? raw) =>
        Enum.GetValues<OutputCharacterSet>().Where(v => OutputOptionsJsonConverter.RawValue(v) == raw)
            .Select(v => (OutputCharacterSet?)v).FirstOrDefault();
}
