using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>The Settings page's Output tab.</summary>
public partial class OutputSettingsView : UserControl
{
    /// <summary>Creates the settings page.</summary>
    public OutputSettingsView()
    {
        InitializeComponent();
        // The template editor asks the view to move keyboard focus: to a chip it added, moved or
        // edited, and into a pop-over it opened.
        DataContextChanged += (_, e) =>
        {
            if (e.OldValue is OutputSettingsViewModel old)
            {
                old.Template.FocusRequested -= OnFocusRequested;
                old.Template.PopoverChanged -= OnPopoverChanged;
            }
            if (e.NewValue is OutputSettingsViewModel current)
            {
                current.Template.FocusRequested += OnFocusRequested;
                current.Template.PopoverChanged += OnPopoverChanged;
            }
        };
    }

    // A pop-over closed by a click outside it or Escape is a cancel; after Done the editor has
    // already closed it, and cancelling then changes nothing.
    void OnPopoverClosed(object? sender, EventArgs e) => (DataContext as OutputSettingsViewModel)?.Template.CancelPopover();

    // Runs once the chip strip has its new layout, so the chip's button exists.
    void OnFocusRequested(object? sender, Guid id) => Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
    {
        var chip = (sender as TemplateEditorViewModel)?.Chips.FirstOrDefault(candidate => candidate.Id == id);
        if (chip is not null && ChipStrip.ItemContainerGenerator.ContainerFromItem(chip) is DependencyObject container
            && VisualTreeHelper.GetChildrenCount(container) > 0)
        {
            (VisualTreeHelper.GetChild(container, 0) as UIElement)?.Focus();
        }
    });

    // Once an opened pop-over is shown, focus goes to its first field.
    void OnPopoverChanged(object? sender, EventArgs e)
    {
        if ((sender as TemplateEditorViewModel)?.Popover is not null)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () => PopoverPanel.MoveFocus(new TraversalRequest(FocusNavigationDirection.First)));
        }
    }
}
