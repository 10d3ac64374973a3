using Evlebex.App.Model;
using Evlebex.AppModel;
using Evlebex.Core.App;

namespace Evlebex.App.Tray;

/// <summary>
/// What the notification-area icon shows for the engine state and the current event flash.
/// </summary>
public static class TrayVisualStates
{
    /// <summary>
    /// A flash shows over any state. Otherwise pausing shows as Paused, a receiver error or a blocked
    /// network as Attention (as the model's own tray symbol does), and every other state as Normal.
    /// </summary>
    public static TrayVisualState For(OverviewState state, TrayFlash? flash) => flash switch
    {
        TrayFlash.Typed => TrayVisualState.Typed,
        TrayFlash.Problem => TrayVisualState.Problem,
        _ => state switch
        {
            OverviewState.Paused => TrayVisualState.Paused,
            OverviewState.ReceiverError or OverviewState.NetworkBlocked => TrayVisualState.Attention,
            _ => TrayVisualState.Normal,
        },
    };

    /// <summary>The icon resource for a state on a light or dark taskbar; Problem uses the attention icon.</summary>
    public static string FileName(TrayVisualState state, bool lightTaskbar) =>
        $"tray-{(state == TrayVisualState.Problem ? "attention" : state.ToString().ToLowerInvariant())}-{(lightTaskbar ? "light" : "dark")}.ico";
}
