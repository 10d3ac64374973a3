using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Evlebex.App.Views;

/// <summary>Devices tab: one row per paired device with a ⋯ menu.</summary>
public partial class DevicesPage : UserControl
{
    public DevicesPage()
    {
        InitializeComponent();
        // Refreshes each time the tab loads, so the list is current when it is shown again.
        Loaded += (_, _) => (DataContext as ViewModels.DevicesViewModel)?.Refresh();
    }

    // The ⋯ menu belongs to the clicked row, not any other.
    private void OnMoreClick(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement button)
        {
            return;
        }
        // Walks up from the button to the nearest element with a context menu, which is this row's
        // Grid, so each row opens its own menu.
        for (DependencyObject? parent = VisualTreeHelper.GetParent(button); parent is not null; parent = VisualTreeHelper.GetParent(parent))
        {
            if (parent is FrameworkElement { ContextMenu: { } menu })
            {
                // Placed at the button rather than the pointer, so the menu drops below ⋯.
                menu.PlacementTarget = button;
                menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                menu.IsOpen = true;
                return;
            }
        }
    }
}
