using System.Windows.Interop;
using Evlebex.App.Tray;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.HiDpi;
using Windows.Win32.UI.Shell;

namespace Evlebex.App.Native;

/// <summary>One monitor in device pixels, with its DPI.</summary>
/// <param name="Bounds">Whole monitor.</param>
/// <param name="WorkArea">Monitor minus the taskbar; what a window should fit.</param>
/// <param name="Scale">96 DPI multiplier, 1.0 for 100%.</param>
internal readonly record struct MonitorInfo(PixelRect Bounds, PixelRect WorkArea, double Scale);

/// <summary>
/// Monitor and taskbar geometry in device pixels.
/// <para>
/// WPF positions windows in device-independent units, but the native work-area and
/// taskbar APIs speak physical pixels, so both come back here rather than being
/// multiplied in place.
/// </para>
/// </summary>
internal static class Monitors
{
    internal static MonitorInfo Of(PixelRect area)
    {
        RECT rect = new() { left = area.Left, top = area.Top, right = area.Right, bottom = area.Bottom };
        // MONITOR_DEFAULTTONEAREST picks the closest monitor, so a rect that lies off every screen
        // still yields one.
        return Describe(PInvoke.MonitorFromRect(rect, MONITOR_FROM_FLAGS.MONITOR_DEFAULTTONEAREST));
    }

    internal static MonitorInfo OfForegroundWindow()
    {
        // With no foreground window this falls back to the primary monitor.
        return Describe(PInvoke.MonitorFromWindow(
            PInvoke.GetForegroundWindow(), MONITOR_FROM_FLAGS.MONITOR_DEFAULTTOPRIMARY));
    }

    /// <summary>Which screen edge the taskbar sits on; bottom when its position cannot be read.</summary>
    internal static unsafe TaskbarEdge TaskbarEdge()
    {
        APPBARDATA data = new() { cbSize = (uint)sizeof(APPBARDATA) };
        // A zero result means the position could not be read, which is treated as the default
        // bottom edge.
        return PInvoke.SHAppBarMessage(PInvoke.ABM_GETTASKBARPOS, ref data) == 0
            ? Tray.TaskbarEdge.Bottom
            : data.uEdge switch
            {
                PInvoke.ABE_LEFT => Tray.TaskbarEdge.Left,
                PInvoke.ABE_TOP => Tray.TaskbarEdge.Top,
                PInvoke.ABE_RIGHT => Tray.TaskbarEdge.Right,
                _ => Tray.TaskbarEdge.Bottom
            };
    }

    private static unsafe MonitorInfo Describe(HMONITOR monitor)
    {
        MONITORINFO info = new() { cbSize = (uint)sizeof(MONITORINFO) };
        // The result is not checked; if the call fails, the rects stay zero.
        PInvoke.GetMonitorInfo(monitor, ref info);

        uint dpi;
        double scale = PInvoke.GetDpiForMonitor(
            monitor, MONITOR_DPI_TYPE.MDT_EFFECTIVE_DPI, out dpi, out _).Succeeded
            ? dpi / 96.0
            : 1.0;

        return new MonitorInfo(
            new PixelRect(info.rcMonitor.left, info.rcMonitor.top, info.rcMonitor.right, info.rcMonitor.bottom),
            new PixelRect(info.rcWork.left, info.rcWork.top, info.rcWork.right, info.rcWork.bottom),
            scale);
    }
}
