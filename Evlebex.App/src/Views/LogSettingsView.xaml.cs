using System.Windows.Controls;

namespace Evlebex.App.Views;

/// <summary>
/// Code behind contains no business logic.
/// </summary>
public partial class LogSettingsView : UserControl
{
    public LogSettingsView()
    {
        // Only loads the XAML.
        InitializeComponent();
    }
}
