using System.Windows;
using System.Windows.Controls;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>The Settings page's Safety tab: any app, or only the listed ones.</summary>
public partial class SafetySettingsView : UserControl
{
    /// <summary>Creates the settings page.</summary>
    public SafetySettingsView() => InitializeComponent();

    void OnAnyAppChecked(object sender, RoutedEventArgs e) => Choose(false);
    void OnOnlyTheseChecked(object sender, RoutedEventArgs e) => Choose(true);

    // A radio checked while the view loads is setup, not a choice to save.
    void Choose(bool onlyTheseApps)
    {
        // IsLoaded being false means the radio was checked while the view was setting up, so
        // nothing is saved.
        if (DataContext is SafetySettingsViewModel settings && IsLoaded)
        {
            settings.OnlyTheseApps = onlyTheseApps;
        }
    }
}
