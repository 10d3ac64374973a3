using Evlebex.App.Tray;

namespace Evlebex.App.Hud;

/// <summary>Where the HUD sits on a monitor: centred, near the top of the work area.</summary>
public static class HudPlacement
{
    /// <summary>The gap above the HUD, in device-independent units.</summary>
    private const double TopMargin = 24;

    /// <summary>The HUD's top-left corner in device pixels, for its size in device pixels.</summary>
    public static (int Left, int Top) Place(PixelRect workArea, int width, int height, double scale) =>
        (workArea.Left + (workArea.Width - width) / 2,
         workArea.Top + (int)Math.Round(TopMargin * scale));
}
