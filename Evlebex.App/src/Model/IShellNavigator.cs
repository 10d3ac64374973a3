using Evlebex.AppModel;

namespace Evlebex.App.Model;

/// <summary>
/// The main window's side of the navigation requests the shell's other surfaces send it.
/// </summary>
public interface IShellNavigator
{
    /// <summary>
    /// True when the window has a pane for the page.
    /// </summary>
    bool IsAvailable(ShellPageId page);

    void Show(ShellPageId page);

    /// <summary>
    /// Default ignores the tab and only shows the settings page; an implementer must override to
    /// pick a tab.
    /// </summary>
    void ShowSettings(SettingsTab tab)
    {
        Show(ShellPageId.Settings);
    }

    void PresentPairing();

    void OpenMainWindow();

    void Quit();
}
