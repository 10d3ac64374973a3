namespace Evlebex.AppModel;

/// <summary>The pages of the settings window.</summary>
public enum SettingsTab
{
    /// <summary>
    /// General is the default value, so an unset tab opens the General page.
    /// </summary>
    General,
    Output,
    Safety,
    Log,
    Network
}
