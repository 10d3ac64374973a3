namespace Evlebex.App.Appearance;

/// <summary>A theme asked for at launch in place of the Windows app theme.</summary>
public enum AppearanceOverride
{
    Light,
    Dark,
}
