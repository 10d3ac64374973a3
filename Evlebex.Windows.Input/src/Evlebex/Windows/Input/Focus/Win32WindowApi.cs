using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// The window and thread facts through Win32, one call per member.
/// </summary>
internal sealed class Win32WindowApi : IWindowApi
{
    /// <summary>Sized to hold the longest window class name (256 characters).</summary>
    private const int ClassNameCapacity = 256;

    /// <summary>The shared instance; the class holds no state.</summary>
    public static Win32WindowApi Instance { get; } = new();

    public nint GetForegroundWindow() => PInvoke.GetForegroundWindow();

    public WindowOwner GetOwner(nint window)
    {
        uint threadId = PInvoke.GetWindowThreadProcessId(new HWND(window), out uint processId);
        // A zero thread id means the window no longer exists.
        return threadId == 0 ? WindowOwner.None : new WindowOwner(threadId, (int)processId);
    }

    public unsafe ThreadFocus GetThreadFocus(uint threadId)
    {
        var info = new GUITHREADINFO { cbSize = (uint)sizeof(GUITHREADINFO) };
        return PInvoke.GetGUIThreadInfo(threadId, ref info)
            ? new ThreadFocus(info.hwndFocus, info.hwndActive)
            : default;
    }

    public nint GetRoot(nint window) => PInvoke.GetAncestor(new HWND(window), GET_ANCESTOR_FLAGS.GA_ROOT);

    public nint GetRootOwner(nint window) => PInvoke.GetAncestor(new HWND(window), GET_ANCESTOR_FLAGS.GA_ROOTOWNER);

    public string GetClassName(nint window)
    {
        Span<char> name = stackalloc char[ClassNameCapacity];
        int length = PInvoke.GetClassName(new HWND(window), name);
        return length > 0 ? new string(name[..length]) : string.Empty;
    }

    public unsafe IReadOnlyList<nint> GetDescendants(nint window)
    {
        var children = new List<nint>();
        // The list travels to the static callback through a handle in lParam.
        GCHandle list = GCHandle.Alloc(children);
        try
        {
            PInvoke.EnumChildWindows(new HWND(window), &AddChild, GCHandle.ToIntPtr(list));
        }
        finally
        {
            list.Free();
        }

        return children;
    }

    public nint GetKeyboardLayout(uint threadId) => PInvoke.GetKeyboardLayout(threadId);

    public uint GetStyle(nint window) => (uint)PInvoke.GetWindowLong(new HWND(window), WINDOW_LONG_PTR_INDEX.GWL_STYLE);

    public unsafe bool TrySendMessage(nint window, uint message, nuint wParam, nint lParam, TimeSpan timeout, out nint result)
    {
        nuint answer = 0;
        LRESULT sent = PInvoke.SendMessageTimeout(
            new HWND(window), message, wParam, lParam, SEND_MESSAGE_TIMEOUT_FLAGS.SMTO_ABORTIFHUNG,
            (uint)timeout.TotalMilliseconds, &answer);
        result = (nint)answer;
        // Zero means the call failed or timed out.
        return sent.Value != 0;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    private static BOOL AddChild(HWND child, LPARAM lParam)
    {
        ((List<nint>)GCHandle.FromIntPtr(lParam.Value).Target!).Add(child);
        return true;
    }
}
