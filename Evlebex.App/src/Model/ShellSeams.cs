using Evlebex.Core.App;
using Evlebex.Core.Settings;

namespace Evlebex.App.Model;

/// <summary>The seams a shell operation runs against: devices, log, startup entry, app catalog, sounds,
/// storage locations, launches, and common file dialogs.</summary>
public sealed record ShellSeams
{
    public required IDeviceActions Devices { get; init; }
    public required ILogActions Log { get; init; }
    public required IStartupEntry Startup { get; init; }
    public required ITryIt TryIt { get; init; }
    public required IAppCatalog Apps { get; init; }
    public required ISoundPlayer Sounds { get; init; }

    /// <summary>
    /// Defaults to the per-user local application data folder; tests or a portable layout can
    /// replace it through init.
    /// </summary>
    public AppPaths Paths { get; init; } = AppPaths.ForLocalAppData(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));

    /// <summary>
    /// Launches and file dialogs default to the Windows implementations, so only the seams above
    /// must be supplied.
    /// </summary>
    public ILauncher Launcher { get; init; } = new WindowsLauncher();
    public IFileDialogs Files { get; init; } = new WindowsFileDialogs();
}
