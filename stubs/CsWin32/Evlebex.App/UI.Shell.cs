// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.UI.Shell notification-area and app-bar types Evlebex.App uses, hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32.UI.Shell;

/// <summary>What Shell_NotifyIcon adds, changes or removes: the full Vista-and-later layout.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct NOTIFYICONDATAW
{
    internal uint cbSize;
    internal HWND hWnd;
    internal uint uID;
    internal NOTIFY_ICON_DATA_FLAGS uFlags;
    internal uint uCallbackMessage;
    internal HICON hIcon;
    internal __char_128 szTip;
    internal uint dwState;
    internal uint dwStateMask;
    internal __char_256 szInfo;
    internal _Anonymous_e__Union Anonymous;
    internal __char_64 szInfoTitle;
    internal uint dwInfoFlags;
    internal Guid guidItem;
    internal HICON hBalloonIcon;

    [StructLayout(LayoutKind.Explicit)]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal uint uTimeout;

        [FieldOffset(0)]
        internal uint uVersion;
    }
}

/// <summary>Identifies a notification-area icon for Shell_NotifyIconGetRect.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct NOTIFYICONIDENTIFIER
{
    internal uint cbSize;
    internal HWND hWnd;
    internal uint uID;
    internal Guid guidItem;
}

/// <summary>An app bar (the taskbar) for SHAppBarMessage.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct APPBARDATA
{
    internal uint cbSize;
    internal HWND hWnd;
    internal uint uCallbackMessage;
    internal uint uEdge;
    internal RECT rc;
    internal LPARAM lParam;
}

/// <summary>Shell_NotifyIcon messages (NIM_*).</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum NOTIFY_ICON_MESSAGE : uint
{
    NIM_ADD = 0x00000000,
    NIM_MODIFY = 0x00000001,
    NIM_DELETE = 0x00000002,
    NIM_SETFOCUS = 0x00000003,
    NIM_SETVERSION = 0x00000004,
}

/// <summary>Which NOTIFYICONDATAW members are valid (NIF_*).</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum NOTIFY_ICON_DATA_FLAGS : uint
{
    NIF_MESSAGE = 0x00000001,
    NIF_ICON = 0x00000002,
    NIF_TIP = 0x00000004,
    NIF_STATE = 0x00000008,
    NIF_INFO = 0x00000010,
    NIF_GUID = 0x00000020,
    NIF_REALTIME = 0x00000040,
    NIF_SHOWTIP = 0x00000080,
}

/// <summary>A fixed buffer of 64 UTF-16 units.</summary>
[InlineArray(64)]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal struct __char_64
{
    private char _0;

    [UnscopedRef]
    internal Span<char> AsSpan() => MemoryMarshal.CreateSpan(ref _0, 64);
}

/// <summary>A fixed buffer of 128 UTF-16 units.</summary>
[InlineArray(128)]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal struct __char_128
{
    private char _0;

    [UnscopedRef]
    internal Span<char> AsSpan() => MemoryMarshal.CreateSpan(ref _0, 128);
}

/// <summary>A fixed buffer of 256 UTF-16 units.</summary>
[InlineArray(256)]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal struct __char_256
{
    private char _0;

    [UnscopedRef]
    internal Span<char> AsSpan() => MemoryMarshal.CreateSpan(ref _0, 256);
}
