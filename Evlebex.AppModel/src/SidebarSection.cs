namespace Evlebex.AppModel;

/// <summary>The sections of the main window's sidebar.</summary>
public enum SidebarSection
{
    /// <summary>
    /// Overview is the default value, so an unset section selects the overview.
    /// </summary>
    Overview,
    Devices,
    Log
}
