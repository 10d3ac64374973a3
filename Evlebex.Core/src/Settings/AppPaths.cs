/*
 * Maps one support folder to the fixed file and folder paths the app reads and writes, all
 * combined under it; ForLocalAppData builds that root inside a given local-app-data folder.
 */
using System.Text.Json;

namespace Evlebex.Core.Settings;

public sealed record AppPaths(string Support)
{
    public static AppPaths ForLocalAppData(string localAppData) => new(Path.Combine(localAppData, "com.obbeno.evlebex.windows"));
    public string SettingsFile => Path.Combine(Support, "settings.json");
    public string StateFile => Path.Combine(Support, "state.json");
    public string LedgerDirectory => Path.Combine(Support, "Ledger");
    public string DefaultLogsDirectory => Path.Combine(Support, "Logs");
    public string DiagnosticsDirectory => Path.Combine(Support, "Diagnostics");
    /// <summary>
    /// The pattern matches only a non-null, non-empty CsvFolderPath, so both null and "" fall back
    /// to the Logs folder.
    /// </summary>
    public string CsvFolder(AppSettings settings) => settings.CsvFolderPath is { Length: > 0 } f ? f : DefaultLogsDirectory;
}
