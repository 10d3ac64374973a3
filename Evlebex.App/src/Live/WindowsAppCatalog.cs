using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Evlebex.App.Model;
using Evlebex.Core.Targets;
using Microsoft.Win32;

namespace Evlebex.App.Live;

/// <summary>
/// The programs of this machine, as the Safety page's app list names them: an <c>exe:</c>
/// identifier is looked up among the running programs, the registered App Paths and the system
/// folder, a <c>pfn:</c> one among the installed packages.
/// </summary>
internal sealed class WindowsAppCatalog : IAppCatalog
{
    private const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";

    public AppListEntry Describe(string identifier)
    {
        ArgumentNullException.ThrowIfNull(identifier);
        if (identifier.StartsWith(AppIdentifiers.PackagePrefix, StringComparison.OrdinalIgnoreCase))
        {
            string family = identifier[AppIdentifiers.PackagePrefix.Length..];
            // A package installed for this user has its data folder under Packages.
            bool installed = family.Length > 0 && Directory.Exists(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages", family));
            // "Microsoft.WindowsNotepad_8wekyb3d8bbwe" is named by the part before the publisher id.
            string name = family.Split('_')[0];
            return new AppListEntry(identifier, name, family, installed, null);
        }

        string file = identifier.StartsWith(AppIdentifiers.ExePrefix, StringComparison.OrdinalIgnoreCase)
            ? identifier[AppIdentifiers.ExePrefix.Length..]
            : identifier;
        string? path = RunningPath(file) ?? RegisteredPath(file) ?? SystemPath(file);
        return path is null
            ? new AppListEntry(identifier, file, file, false, null)
            : new AppListEntry(identifier, DisplayName(path) ?? Path.GetFileNameWithoutExtension(file), file, true, path);
    }

    public IReadOnlyList<RunningApp> RunningApps()
    {
        Dictionary<string, RunningApp> apps = new(StringComparer.OrdinalIgnoreCase);
        int own = Environment.ProcessId;
        foreach (Process process in Process.GetProcesses())
        {
            using (process)
            {
                // Only programs with a window of their own; services and helpers have none.
                if (process.Id == own || process.MainWindowHandle == 0 || ImagePath(process) is not { } path)
                    continue;
                string identifier = AppIdentifiers.Exe(Path.GetFileName(path));
                apps.TryAdd(identifier, new RunningApp(identifier, DisplayName(path) ?? process.ProcessName, path));
            }
        }

        return [.. apps.Values.OrderBy(app => app.Name, StringComparer.CurrentCultureIgnoreCase)];
    }

    private static string? RunningPath(string file)
    {
        foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(file)))
        {
            using (process)
            {
                if (ImagePath(process) is { } path && string.Equals(Path.GetFileName(path), file, StringComparison.OrdinalIgnoreCase))
                    return path;
            }
        }

        return null;
    }

    private static string? RegisteredPath(string file)
    {
        foreach (RegistryKey hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
        {
            using RegistryKey? key = hive.OpenSubKey(AppPathsKey + file);
            if (key?.GetValue(null) is string path && File.Exists(path.Trim('"')))
                return path.Trim('"');
        }

        return null;
    }

    // Windows' own programs (cmd.exe, conhost.exe) live in the system folder, unregistered.
    private static string? SystemPath(string file)
    {
        string path = Path.Combine(Environment.SystemDirectory, file);
        return File.Exists(path) ? path : null;
    }

    // A process of another user or an elevated one cannot be read; it is left out.
    private static string? ImagePath(Process process)
    {
        try
        {
            return process.MainModule?.FileName;
        }
        catch (Exception e) when (e is Win32Exception or InvalidOperationException or NotSupportedException)
        {
            return null;
        }
    }

    private static string? DisplayName(string path)
    {
        try
        {
            return FileVersionInfo.GetVersionInfo(path).FileDescription is { Length: > 0 } description ? description : null;
        }
        catch (FileNotFoundException)
        {
            return null;
        }
    }
}
