using System.Windows;
using System.Windows.Media;

namespace Evlebex.App.Native;

/// <summary>Repaints a window once after its first frame, so nothing stale from its first layout stays on screen.</summary>
internal static class WindowRepaint
{
    internal static void AfterFirstFrame(Window window)
    {
        ArgumentNullException.ThrowIfNull(window);
        EventHandler? onFrame = null;
        onFrame = (_, _) =>
        {
            CompositionTarget.Rendering -= onFrame;
            window.InvalidateVisual();
        };
        CompositionTarget.Rendering += onFrame;
    }
}
