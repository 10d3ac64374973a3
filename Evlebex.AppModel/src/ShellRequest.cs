namespace Evlebex.AppModel;

/// <summary>What the model asks the application shell to do.</summary>
public enum ShellRequest
{
    /// <summary>
    /// ShowMainWindow is the default value, so an unset request asks for the main window.
    /// </summary>
    ShowMainWindow,
    ShowSettings,
    OpenLoginSettings,
    Quit
}
