using System.Windows.Controls;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>The Settings page's Output tab.</summary>
public partial class OutputSettingsView : UserControl
{
    /// <summary>Creates the settings page.</summary>
    public OutputSettingsView() => InitializeComponent();

    // A pop-over closed by a click outside it or Escape is a cancel; after Done the editor has
    // already closed it, and cancelling then changes nothing.
    void OnPopoverClosed(object? sender, EventArgs e) => (DataContext as OutputSettingsViewModel)?.Template.CancelPopover();
}
