using System.Windows;
using System.Windows.Input;
using Evlebex.App.Tray;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>
/// The tray icon's right-click menu: pause, pair, open, settings and quit. It hides when it loses
/// activation or an action runs.
/// </summary>
public partial class TrayMenuWindow : Window
{
    /// <summary>Creates the hidden menu around the tray's view model.</summary>
    public TrayMenuWindow(TrayFlyoutViewModel viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);
        DataContext = viewModel;
        InitializeComponent();
        SourceInitialized += (_, _) => TrayPopup.HideFromAltTab(this);
        viewModel.CloseRequested += (_, _) => Dismiss();
        Deactivated += (_, _) => Dismiss();
        PreviewKeyDown += (_, e) =>
        {
            if (e.Key == Key.Escape)
            {
                Dismiss();
            }
        };
    }

    /// <summary>Shows the menu at the clicked point, against the taskbar's edge.</summary>
    public void ShowNear(PixelRect anchor, bool keyboard) => TrayPopup.ShowNear(this, anchor, keyboard);

    /// <summary>Hides the menu; it is kept for the next time.</summary>
    public void Dismiss()
    {
        if (IsVisible)
        {
            Hide();
        }
    }
}
