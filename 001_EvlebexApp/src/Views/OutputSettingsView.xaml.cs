using System.Windows.Controls;

namespace Evlebex.App.Views;

/// <summary>The Settings page's Output tab.</summary>
public partial class OutputSettingsView : UserControl
{
    /// <summary>Creates the settings page.</summary>
    public OutputSettingsView() => InitializeComponent();
}
