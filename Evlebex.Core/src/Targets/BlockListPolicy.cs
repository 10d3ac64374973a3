/*
 * Holds versioned per-platform default block lists and the migrations that carry a saved list
 * forward to newer defaults. TargetPolicy turns a list into an allow or block decision by matching
 * any of an app's identifiers against a case-insensitive set. Migrate expects the version the
 * saved list was stamped with and applies only later migrations, in ascending order, before
 * removing duplicates.
 */
using Evlebex.Core.Collections;

namespace Evlebex.Core.Targets;

public sealed record BlockListDefaults(int Version, EquatableArray<string> Entries, EquatableArray<BlockListMigration> Migrations)
{
    /// <summary>
    /// Shared by the Mac entries and its version 2 migration so the two stay identical; it must
    /// stay above Mac, because static initializers run in textual order and it would still be null
    /// when Mac is built.
    /// </summary>
    public static EquatableArray<string> MacAddedInVersion2 { get; } = EquatableArray.Create(
        "dev.warp.Warp-Preview", "org.tabby", "com.termius-dmg.mac", "com.apple.finder",
        "com.apple.coreservices.uiagent", "com.apple.UserNotificationCenter", "com.apple.SecurityAgent");

    public static BlockListDefaults Mac { get; } = new(
        Version: 2,
        Entries: EquatableArray.Create(
        new List<string>
        {
            "com.apple.Terminal", "com.googlecode.iterm2", "dev.warp.Warp-Stable", "org.alacritty",
            "net.kovidgoyal.kitty", "com.github.wez.wezterm", "co.zeit.hyper", "com.mitchellh.ghostty",
            "com.apple.Spotlight", "com.runningwithcrayons.Alfred", "com.raycast.macos",
            "com.apple.ScriptEditor2", "com.apple.Automator", "com.apple.shortcuts", "com.apple.loginwindow",
        }.Concat(MacAddedInVersion2).ToArray()),
        Migrations: EquatableArray.Create(new BlockListMigration(
            2,
            EquatableArray.Create(("io.alacritty", "org.alacritty")),
            EquatableArray.Create(MacAddedInVersion2.Prepend("org.alacritty").ToArray()))));

    /// <summary>
    /// With no migrations, Migrate on these defaults returns the saved list unchanged for any
    /// fromVersion.
    /// </summary>
    public static BlockListDefaults Windows { get; } = new(
        Version: 1,
        Entries: EquatableArray.Create(WindowsEntries().ToArray()),
        Migrations: EquatableArray.Create<BlockListMigration>([]));

    /// <summary>
    /// Aligns a saved list with the defaults it was stamped against.
    /// </summary>
    public IReadOnlyList<string> Migrate(IReadOnlyList<string> saved, int fromVersion)
    {
        // For the Mac defaults, fromVersion 1 selects the version 2 migration, while fromVersion 2
        // or higher leaves nothing pending, so the saved list is returned as the same instance
        // without deduplication.
        var pending = Migrations.Where(migration => migration.Version > fromVersion)
            .OrderBy(migration => migration.Version).ToList();
        if (pending.Count == 0) return saved;

        IEnumerable<string> result = saved;
        foreach (var migration in pending)
        {
            // ToDictionary throws if one migration lists the same From value twice.
            var replacements = migration.Replacements.ToDictionary(
                pair => pair.From, pair => pair.To, StringComparer.Ordinal);
            // Evaluation is deferred, but replacements is declared inside the loop body, so each
            // step's lambda keeps its own map. Renames apply to the entries so far, then that
            // migration's additions are appended.
            result = result.Select(entry => replacements.GetValueOrDefault(entry, entry)).Concat(migration.Additions);
        }

        // Keeps the first occurrence of each entry in order, comparing ordinally, so entries
        // differing only by case both survive here.
        var deduped = new List<string>();
        foreach (var entry in result)
            if (!deduped.Contains(entry, StringComparer.Ordinal)) deduped.Add(entry);
        return deduped;
    }

    private static IEnumerable<string> WindowsEntries() =>
        (new[]
        {
            "WindowsTerminal.exe", "wt.exe", "OpenConsole.exe", "conhost.exe", "cmd.exe",
            "powershell.exe", "pwsh.exe", "powershell_ise.exe", "wsl.exe", "wslhost.exe",
            "bash.exe", "mintty.exe", "ConEmu.exe", "ConEmu64.exe", "Cmder.exe", "alacritty.exe",
            "wezterm-gui.exe", "hyper.exe", "Tabby.exe", "Warp.exe", "Termius.exe", "putty.exe",
            "kitty.exe", "MobaXterm.exe", "SecureCRT.exe",
            "explorer.exe", "SearchHost.exe", "SearchApp.exe", "StartMenuExperienceHost.exe",
            "ShellExperienceHost.exe", "TextInputHost.exe",
            "PowerToys.PowerLauncher.exe", "Flow.Launcher.exe", "Wox.exe", "Keypirinha.exe",
            "Listary.exe", "Everything.exe", "Launchy.exe",
            "AutoHotkey.exe", "AutoHotkey32.exe", "AutoHotkey64.exe", "AutoHotkeyU32.exe", "AutoHotkeyU64.exe",
            "wscript.exe", "cscript.exe", "mmc.exe", "taskmgr.exe", "regedit.exe", "msiexec.exe",
            "consent.exe", "LogonUI.exe", "CredentialUIBroker.exe", "LockApp.exe", "winlogon.exe",
            "1Password.exe", "Bitwarden.exe", "KeePass.exe", "KeePassXC.exe", "Enpass.exe",
            "NordPass.exe", "RoboForm.exe",
        }).Select(AppIdentifiers.Exe);
}

public sealed class TargetPolicy : IEquatable<TargetPolicy>
{
    private readonly HashSet<string> _entries;

    private TargetPolicy(bool isAllowList, IEnumerable<string> identifiers)
    {
        IsAllowList = isAllowList;
        // The set ignores case, so identifiers differing only by case collapse into one entry.
        _entries = new HashSet<string>(identifiers, StringComparer.OrdinalIgnoreCase);
    }

    public bool IsAllowList { get; }
    /// <summary>
    /// Builds a new sorted list on every access.
    /// </summary>
    public IReadOnlyList<string> Identifiers => [.. _entries.Order(StringComparer.OrdinalIgnoreCase)];

    public static TargetPolicy BlockList(IEnumerable<string> identifiers) => new(false, identifiers);
    public static TargetPolicy AllowList(IEnumerable<string> identifiers) => new(true, identifiers);

    /// <summary>
    /// An app with no identifiers is never listed, so a block list permits it and an allow list
    /// rejects it.
    /// </summary>
    public bool IsListed(AppIdentity app) => app.Identifiers.Any(_entries.Contains);
    public bool Permits(AppIdentity app) => IsAllowList ? IsListed(app) : !IsListed(app);

    public bool Equals(TargetPolicy? other) => other is not null && IsAllowList == other.IsAllowList && _entries.SetEquals(other._entries);
    public override bool Equals(object? obj) => Equals(obj as TargetPolicy);
    /// <summary>
    /// Hashes only the mode and count; equal sets always have equal counts, so this stays
    /// consistent with SetEquals.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(IsAllowList, _entries.Count);
    public override string ToString() => $"{(IsAllowList ? "allow" : "block")} [{string.Join(", ", Identifiers)}]";
}
