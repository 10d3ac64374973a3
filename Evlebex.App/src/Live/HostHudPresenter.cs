using System;
using Evlebex.App.Demo;
using Evlebex.AppModel.Platform;
using Evlebex.Core.App;

namespace Evlebex.App.Live;

/// <summary>
/// The controller's HUD presenter, showing scan results and pause changes through one coordinator.
/// </summary>
/// <remarks>
/// Construct over one coordinator.
/// </remarks>
/// <param name="coordinator">The coalescing surface.</param>
/// <param name="hotkey">Reads the active hotkey at announce time, so a hotkey change is spoken of by its new name.</param>
internal sealed class HostHudPresenter(Evlebex.App.Hud.HudCoordinator coordinator, Func<string> hotkey) : IHudPresenter
{
    private readonly Evlebex.App.Hud.HudCoordinator _coordinator = coordinator;
    private readonly Func<string> _hotkey = hotkey;

    public void ShowResult(ScanPresentation presentation)
    {
        ArgumentNullException.ThrowIfNull(presentation);
        // The hotkey is read at each scan, so a message names the current hotkey, not the one at
        // construction.
        Evlebex.App.Hud.HudContent? content = Evlebex.App.Hud.HudMessages.ForScan(presentation, _hotkey());
        // A scan with no message to show leaves the HUD untouched.
        if (content is not null)
            _coordinator.Show(content);
    }

    // Shown on a change of the paused state.
    public void ShowPauseChanged(bool paused, string chord)
    {
        ArgumentException.ThrowIfNullOrEmpty(chord);
        _coordinator.Show(Evlebex.App.Hud.HudMessages.PauseChanged(paused, chord));
    }
}
