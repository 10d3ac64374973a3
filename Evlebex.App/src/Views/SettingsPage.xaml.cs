using System.Windows.Controls;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>The Settings page, its sections on tabs.</summary>
public partial class SettingsPage : UserControl
{
    /// <summary>Creates the page.</summary>
    public SettingsPage()
    {
        InitializeComponent();
        // Refreshes the settings each time the page is shown.
        Loaded += (_, _) => (DataContext as SettingsViewModel)?.Refresh();
    }

    /// The page's tab control.
    internal TabControl TabStrip => Tabs;
}
