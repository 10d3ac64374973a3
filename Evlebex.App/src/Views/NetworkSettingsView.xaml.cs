using System.Windows.Controls;

namespace Evlebex.App.Views;

/// <summary>The Settings page's Network tab.</summary>
public partial class NetworkSettingsView : UserControl
{
    /// <summary>Creates the settings page.</summary>
    public NetworkSettingsView() => InitializeComponent();
}
