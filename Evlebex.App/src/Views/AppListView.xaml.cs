using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>The Programs settings surface. The running set is refreshed each time the Add menu opens.</summary>
public partial class AppListView : UserControl
{
    public AppListView()
    {
        InitializeComponent();
    }

    internal ListBox Programs => List;

    private AppListViewModel? ViewModel => DataContext as AppListViewModel;

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (ViewModel is { } viewModel)
        {
            // Selection holds identifiers rather than rows, so the view model does not keep the
            // row objects.
            viewModel.Selected = [.. List.SelectedItems.OfType<AppRow>().Select(row => row.Identifier)];
        }
    }

    // The menu opens below this surface's own Add button.
    private void OnAddClick(object sender, RoutedEventArgs e)
    {
        // Refreshed before opening so the menu lists programs running at this moment.
        ViewModel?.RefreshRunning();
        AddMenu.PlacementTarget = AddButton;
        AddMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
        AddMenu.IsOpen = true;
    }
}
