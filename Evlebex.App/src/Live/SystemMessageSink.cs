using System.Windows.Interop;

namespace Evlebex.App.Live;

/// <summary>
/// A hidden top-level window that hears the system's broadcasts: the end of the session and a
/// change of the clock. The host learns of both only through this.
/// </summary>
internal sealed class SystemMessageSink : IDisposable
{
    private const int WmEndSession = 0x0016;
    private const int WmTimeChange = 0x001E;

    private readonly HwndSource _source;
    private bool _disposed;

    public SystemMessageSink()
    {
        // Top-level, not message-only: message-only windows get no broadcasts.
        _source = new HwndSource(new HwndSourceParameters("EvlebexSystemMessages", 0, 0) { WindowStyle = 0 });
        _source.AddHook(WndProc);
    }

    /// <summary>Raised when Windows ends the session (log off, restart, shut down).</summary>
    public event EventHandler? SessionEnding;

    /// <summary>Raised when the system clock or time zone changed.</summary>
    public event EventHandler? TimeChanged;

    public void Dispose()
    {
        if (_disposed)
            return;
        _disposed = true;
        _source.RemoveHook(WndProc);
        _source.Dispose();
    }

    private nint WndProc(nint hwnd, int message, nint wParam, nint lParam, ref bool handled)
    {
        switch (message)
        {
            // Only an end that was not cancelled: wParam is true when the session really ends.
            case WmEndSession when wParam != 0:
                SessionEnding?.Invoke(this, EventArgs.Empty);
                break;
            case WmTimeChange:
                TimeChanged?.Invoke(this, EventArgs.Empty);
                break;
        }

        return 0;
    }
}
