using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.RemoteDesktop;
using Windows.Win32.System.StationsAndDesktops;
using Windows.Win32.System.Threading;

namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// Compares the input desktop with the current thread's desktop: opening the input desktop
/// fails while a secure desktop is current, and a differing name identifies a foreign one.
/// </summary>
internal sealed class Win32SecureDesktopApi : ISecureDesktopApi
{
    private const int NameCapacity = 256;
    /// <summary>
    /// All bits set selects the calling process's own session for the WTS query.
    /// </summary>
    private const uint CurrentSession = uint.MaxValue;

    public bool CanOpenInputDesktop()
    {
        // Only whether the open succeeds matters; the handle is closed at once.
        var desktop = PInvoke.OpenInputDesktop(0, false, DESKTOP_ACCESS_FLAGS.DESKTOP_SWITCHDESKTOP);
        if (desktop.IsNull)
        {
            return false;
        }

        PInvoke.CloseDesktop(desktop);
        return true;
    }

    public bool InputDesktopIsOurs()
    {
        var inputDesktop = PInvoke.OpenInputDesktop(0, false, DESKTOP_ACCESS_FLAGS.DESKTOP_READOBJECTS);
        if (inputDesktop.IsNull)
        {
            // Undetermined (transient UAC transition): treated as a stand-down by the monitor.
            return false;
        }

        try
        {
            var current = PInvoke.GetThreadDesktop(PInvoke.GetCurrentThreadId());
            // A null thread desktop counts as not ours, as does a name read failure on only one
            // side.
            return !current.IsNull && string.Equals(NameOf(inputDesktop), NameOf(current), StringComparison.OrdinalIgnoreCase);
        }
        finally
        {
            PInvoke.CloseDesktop(inputDesktop);
        }
    }

    public unsafe bool IsSessionConnected()
    {
        var query = PInvoke.WTSQuerySessionInformation(HANDLE.Null, CurrentSession, WTS_INFO_CLASS.WTSConnectState, out var data, out var size);
        if (!query)
        {
            // Undetermined: never contribute to StandDown by themselves.
            return true;
        }

        try
        {
            // WTSActive = 0; any other state counts as disconnected.
            return size >= sizeof(int) && *(int*)data.Value == 0;
        }
        finally
        {
            PInvoke.WTSFreeMemory(data.Value);
        }
    }

    private static unsafe string NameOf(HDESK desktop)
    {
        // The buffer is not cleared; new string(char*) relies on the call writing a terminator
        // within 256 characters.
        var name = stackalloc char[NameCapacity];
        uint needed;
        return PInvoke.GetUserObjectInformation(new HANDLE(desktop.Value), USER_OBJECT_INFORMATION_INDEX.UOI_NAME, name,
            NameCapacity * sizeof(char), &needed)
            ? new string(name)
            : string.Empty;
    }
}
