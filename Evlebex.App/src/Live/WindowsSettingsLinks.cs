using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Evlebex.App.Live;

/// <summary>
/// Opens the Windows settings pages the controller names: <c>ms-settings:</c> pages and the
/// firewall page of Windows Security (<c>windowsdefender:</c>), which <see cref="Model.WindowsLauncher"/>
/// refuses.
/// </summary>
internal static class WindowsSettingsLinks
{
    /// <summary>Opens the page; anything that is not a settings link is refused.</summary>
    internal static void Open(string link)
    {
        ArgumentException.ThrowIfNullOrEmpty(link);
        if (!Uri.TryCreate(link, UriKind.Absolute, out Uri? parsed) ||
            parsed.Scheme is not ("ms-settings" or "windowsdefender"))
        {
            throw new ArgumentException("Only ms-settings: and windowsdefender: links can be opened.", nameof(link));
        }

        try
        {
            // The shell hands the link to its registered handler; nothing waits on the process.
            Process.Start(new ProcessStartInfo(link) { UseShellExecute = true })?.Dispose();
        }
        catch (Exception e) when (e is Win32Exception or InvalidOperationException or IOException or UnauthorizedAccessException)
        {
            // A page that cannot be opened opens nothing and raises nothing.
        }
    }
}
