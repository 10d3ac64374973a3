// Stands in for Wpf.Ui.Appearance.ApplicationTheme of the WPF-UI package; the app only imports the namespace.
namespace Wpf.Ui.Appearance;

/// <summary>The theme an application is shown in.</summary>
public enum ApplicationTheme
{
    Unknown,
    Dark,
    Light,
    HighContrast,
}
