/*
 * Connects the app model to the notification-area icon and its two popups, the flyout and the
 * context menu, which share one view model. The constructor wires icon clicks to the popups and
 * subscribes to model changes. Each model change or flash runs Refresh, which recomputes the icon
 * visual and tooltip and pushes them to the icon. A flash overrides the visual until a clock delay
 * ends, and a generation counter lets only the latest flash clear it. Dispose unsubscribes first
 * and then tears everything down, after which Refresh does nothing.
 */
using Evlebex.App.Model;
using Evlebex.App.Startup;
using Evlebex.App.ViewModels;
using Evlebex.App.Views;
using Evlebex.Core.App;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;

namespace Evlebex.App.Tray;

/// <summary>Owns the shell tray icon and both of its popups.</summary>
public sealed class TrayController : IDisposable
{
    private readonly AppModel _model;
    private readonly IShellNavigator _navigator;
    private readonly IClock _clock;
    private readonly TrayIcon _icon;
    private readonly TrayFlyoutViewModel _viewModel;
    private readonly TrayFlyoutWindow _flyout;
    private readonly TrayMenuWindow _menu;

    /// <summary>
    /// Event flash shown over the model state, or null when none is pending.
    /// </summary>
    private TrayFlash? _flash;
    /// <summary>
    /// Example: flash A takes generation 1 and flash B takes 2. When A's delay ends, 1 ≠ 2, so B
    /// stays visible; B's own delay then clears it.
    /// </summary>
    private int _flashGeneration;
    private bool _disposed;

    public TrayController(AppModel model, IShellNavigator navigator, IClipboardText clipboard, IClock clock)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(navigator);
        ArgumentNullException.ThrowIfNull(clipboard);
        ArgumentNullException.ThrowIfNull(clock);

        _model = model;
        _navigator = navigator;
        _clock = clock;

        _viewModel = new TrayFlyoutViewModel(model, navigator, clipboard, clock);
        _flyout = new TrayFlyoutWindow(_viewModel);
        _menu = new TrayMenuWindow(_viewModel);

        _icon = new TrayIcon(TrayIconFactory.Create);
        _icon.Selected += (_, e) => ToggleFlyout(e);
        _icon.ContextRequested += (_, e) => ShowMenu(e);
        _icon.DoubleClicked += (_, _) => OpenMainWindow();
        _model.Changed += OnModelChanged;

        // Adds the icon with the current state before any change event arrives.
        Refresh();
    }

    public TrayVisualState Visual { get; private set; }

    public string Tooltip { get; private set; } = "";

    internal TrayFlyoutWindow Flyout => _flyout;

    internal TrayMenuWindow Menu => _menu;

    internal TrayFlyoutViewModel ViewModel => _viewModel;

    public void Flash(TrayFlash flash)
    {
        _flash = flash;
        var generation = ++_flashGeneration;
        Refresh();
        // The task is discarded, so Flash returns at once while the delay runs.
        _ = EndFlashAsync(generation);
    }

    public void ShowFlyout() => ToggleFlyout(null);

    public void ShowMenu()
    {
        // The menu is centred on the icon rectangle. Example: Left 100, Width 20, Top 200, Height
        // 30 gives the point (110, 215).
        var rect = _icon.GetRect() ?? new PixelRect(0, 0, 1, 1);
        ShowMenu(new TrayClickEventArgs(rect.Left + (rect.Width / 2), rect.Top + (rect.Height / 2)));
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        // Unsubscribing first keeps model events from reaching the icon while it is being
        // disposed.
        _model.Changed -= OnModelChanged;
        _viewModel.Dispose();
        _icon.Dispose();
        _flyout.Close();
        _menu.Close();
    }

    private async Task EndFlashAsync(int generation)
    {
        // The delay is never cancelled, so disposal is checked after it ends.
        await _clock.DelayAsync(ScanRecorder.TrayFlashDuration, CancellationToken.None);
        if (generation != _flashGeneration || _disposed)
        {
            return;
        }

        _flash = null;
        Refresh();
    }

    private void OnModelChanged(object? sender, EventArgs e) => Refresh();

    private void Refresh()
    {
        if (_disposed)
        {
            return;
        }

        var model = _model;
        Visual = TrayVisualStates.For(model.State, _flash);
        var title = StatePresentation.For(model.State, model.Connected.Count, model.Settings.PauseHotkey).Title;
        Tooltip = Strings.Format("tray.tooltip", title);
        _icon.Set(Visual, Tooltip);
    }

    private void ToggleFlyout(TrayClickEventArgs? click)
    {
        // Closing the menu first keeps both popups from being open together.
        _menu.Dismiss();
        if (_flyout.IsVisible)
        {
            _flyout.Dismiss();
            return;
        }

        // Keeps a click that arrives right after the flyout closed from reopening it at once.
        if (_flyout.WasJustDismissed)
        {
            return;
        }

        // Uses the shell's icon rectangle, then a 1×1 box at the click, then the screen origin.
        var rect = _icon.GetRect()
            ?? (click is not null
                ? new PixelRect(click.X, click.Y, click.X + 1, click.Y + 1)
                : new PixelRect(0, 0, 1, 1));
        _flyout.ShowNear(rect, keyboard: true);
    }

    private void ShowMenu(TrayClickEventArgs click)
    {
        // Only one popup is open at a time.
        _flyout.Dismiss();
        _menu.ShowNear(new PixelRect(click.X, click.Y, click.X + 1, click.Y + 1), keyboard: false);
    }

    private void OpenMainWindow()
    {
        _flyout.Dismiss();
        _menu.Dismiss();
        _navigator.OpenMainWindow();
    }
}

/// <summary>Coordinates carried by a notification-area click, in screen pixels.</summary>
internal sealed class TrayClickEventArgs(int x, int y) : EventArgs
{
    internal int X { get; } = x;

    internal int Y { get; } = y;
}
