using Evlebex.Windows.Input.Native;

namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// Reports whether keyboard focus is inside a masked field, using the cheap classic probe and UIA only as
/// a fallback. The UIA COM object lives on the watchdog's MTA worker; calls are timed out.
/// </summary>
internal sealed class PasswordFieldProbe : IDisposable
{
    public static readonly TimeSpan DefaultLimit = TimeSpan.FromMilliseconds(250);
    private const uint PasswordStyle = 0x0020;
    private const uint GetPasswordChar = 0x00D2;
    private static readonly TimeSpan PasswordCharTimeout = TimeSpan.FromMilliseconds(100);

    private readonly IWindowApi _windows;
    private readonly MtaWatchdog? _watchdog;
    private readonly IUiaPasswordClient? _uia;
    private readonly TimeSpan _limit;

    public PasswordFieldProbe(IWindowApi windows, MtaWatchdog? watchdog, IUiaPasswordClient? uia, TimeSpan limit)
    {
        _windows = windows;
        _watchdog = watchdog;
        _uia = uia;
        _limit = limit;
    }

    public static PasswordFieldProbe CreateDefault(IWindowApi windows)
    {
        var uia = new Win32UiaPasswordClient();
        // Thread setup and teardown run on the watchdog's own thread, so the COM object is created
        // and released on the thread that uses it.
        var watchdog = new MtaWatchdog(() => { Win32UiaPasswordClient.InitializeThread(); uia.Prepare(); },
            () => { uia.Dispose(); Win32UiaPasswordClient.UninitializeThread(); });
        return new PasswordFieldProbe(windows, watchdog, uia, DefaultLimit);
    }

    public bool IsPasswordFocused()
    {
        var foreground = _windows.GetForegroundWindow();
        if (foreground == 0)
        {
            return false;
        }

        // Focus is read from the foreground window's owning thread, because focus belongs to that
        // thread rather than to this process.
        var focus = _windows.GetThreadFocus(_windows.GetOwner(foreground).ThreadId).FocusWindow;
        if (focus != 0 && IsClassicPasswordEdit(focus))
        {
            return true;
        }

        // UIA runs only when the classic probe did not find a masked field, and a timeout or
        // failed call counts as not masked.
        return _watchdog is not null && _uia is not null
               && _watchdog.TryRun(_uia.IsFocusedElementPassword, _limit, out var masked) && masked;
    }

    public void Dispose() => _watchdog?.Dispose();

    private static bool IsEditClass(string className) =>
        className.Equals("Edit", StringComparison.OrdinalIgnoreCase)
        || className.StartsWith("RichEdit", StringComparison.OrdinalIgnoreCase);

    private bool IsClassicPasswordEdit(nint window)
    {
        // Both an edit class and the password style are required; a masked field without the style
        // is left to the UIA fallback.
        if (!IsEditClass(_windows.GetClassName(window)) || (_windows.GetStyle(window) & PasswordStyle) == 0)
        {
            return false;
        }

        // An unanswered EM_GETPASSWORDCHAR counts as masked; otherwise the field is masked
        // only while it has a password character.
        return !_windows.TrySendMessage(window, GetPasswordChar, UIntPtr.Zero, 0, PasswordCharTimeout,
                   out var passwordCharacter)
               || (nuint)passwordCharacter > 0;
    }
}
