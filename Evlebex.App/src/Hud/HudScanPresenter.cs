using Evlebex.App.Mvvm;
using Evlebex.Core.App;

namespace Evlebex.App.Hud;

/// <summary>The result presentation seam into the on-screen HUD.</summary>
/// <remarks>
/// Both calls are posted to the UI thread: <see cref="IScanPresenter.ShowResult"/> shows the
/// HUD's line for the scan, and <see cref="IScanPresenter.FlashTray"/> hands the flash to the tray.
/// </remarks>
public sealed class HudScanPresenter(
    HudCoordinator coordinator,
    Func<string> hotkey,
    Action<TrayFlash> flashTray,
    IUiDispatcher dispatcher) : IScanPresenter
{
    public void ShowResult(ScanPresentation presentation)
    {
        ArgumentNullException.ThrowIfNull(presentation);

        // The hotkey is read when the result is handed over, before it is posted.
        var currentHotkey = hotkey();
        dispatcher.Post(() =>
        {
            // ForScan may return null, and then the HUD stays as it is.
            if (HudMessages.ForScan(presentation, currentHotkey) is { } content)
                coordinator.Show(content);
        });
    }

    public void FlashTray(TrayFlash flash) => dispatcher.Post(() => flashTray(flash));
}
