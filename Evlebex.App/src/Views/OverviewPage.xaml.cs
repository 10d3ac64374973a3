using System.Windows.Controls;

namespace Evlebex.App.Views;

/// <summary>The Overview page.</summary>
public partial class OverviewPage : UserControl
{
    /// <summary>Creates the page.</summary>
    public OverviewPage() => InitializeComponent();
}
