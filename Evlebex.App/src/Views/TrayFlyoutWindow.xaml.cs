using System.Windows;
using System.Windows.Input;
using Evlebex.App.Tray;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>
/// The tray icon's flyout: state, pause, the after-scan choice, who is connected, the latest scans,
/// and pair / open / settings / quit. It hides when it loses activation or an action runs.
/// </summary>
public partial class TrayFlyoutWindow : Window
{
    /// <summary>How long after hiding on deactivation a tray click counts as the click that hid it.</summary>
    private const long JustDismissedMilliseconds = 500;

    private long _dismissedAt = long.MinValue / 2;

    /// <summary>Creates the hidden flyout around the tray's view model.</summary>
    public TrayFlyoutWindow(TrayFlyoutViewModel viewModel)
    {
        ArgumentNullException.ThrowIfNull(viewModel);
        DataContext = viewModel;
        InitializeComponent();
        SourceInitialized += (_, _) => TrayPopup.HideFromAltTab(this);
        viewModel.CloseRequested += (_, _) => Dismiss();
        // A click anywhere else deactivates the flyout, which puts it away.
        Deactivated += (_, _) =>
        {
            if (IsVisible)
            {
                _dismissedAt = Environment.TickCount64;
                Hide();
            }
        };
        PreviewKeyDown += (_, e) =>
        {
            if (e.Key == Key.Escape)
            {
                Dismiss();
            }
        };
    }

    /// <summary>
    /// True just after the flyout hid on deactivation: the tray click that deactivated it must not
    /// open it again.
    /// </summary>
    public bool WasJustDismissed => Environment.TickCount64 - _dismissedAt < JustDismissedMilliseconds;

    /// <summary>Shows the flyout beside the tray icon's rectangle.</summary>
    public void ShowNear(PixelRect anchor, bool keyboard) => TrayPopup.ShowNear(this, anchor, keyboard);

    /// <summary>Hides the flyout; it is kept for the next time.</summary>
    public void Dismiss()
    {
        if (IsVisible)
        {
            Hide();
        }
    }
}
