using Evlebex.App.Model;
using Evlebex.AppModel;

namespace Evlebex.App.Live;

/// <summary>Carries out what the controller asks of the shell.</summary>
/// <param name="navigator">The shell.</param>
/// <param name="section">Reads the sidebar section the controller selected.</param>
/// <param name="tab">Reads the settings tab the controller selected.</param>
/// <param name="openLink">Opens a settings link.</param>
internal sealed class ShellRequestHandler(
    IShellNavigator navigator, Func<SidebarSection> section, Func<SettingsTab> tab, Action<string> openLink)
{
    private readonly IShellNavigator _navigator = navigator;
    private readonly Func<SidebarSection> _section = section;
    private readonly Func<SettingsTab> _tab = tab;
    private readonly Action<string> _openLink = openLink;

    internal void Handle(ShellRequest request)
    {
        switch (request)
        {
            case ShellRequest.ShowMainWindow:
                _navigator.Show(_section() switch
                {
                    SidebarSection.Devices => ShellPageId.Devices,
                    SidebarSection.Log => ShellPageId.Log,
                    _ => ShellPageId.Overview,
                });
                break;
            case ShellRequest.ShowSettings:
                _navigator.ShowSettings(_tab());
                break;
            case ShellRequest.OpenLoginSettings:
                // The startup-apps page, where Windows approves the entry.
                _openLink("ms-settings:startupapps");
                break;
            case ShellRequest.Quit:
                _navigator.Quit();
                break;
        }
    }
}
