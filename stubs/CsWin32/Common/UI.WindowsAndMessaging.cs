// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.UI.WindowsAndMessaging message and window-class types, hand-written in its style.
// Shared by Evlebex.Windows.Input and Evlebex.Windows.Platform.

using global::System;
using global::System.CodeDom.Compiler;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>A message from a thread's message queue.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct MSG
{
    internal HWND hwnd;
    internal uint message;
    internal WPARAM wParam;
    internal LPARAM lParam;
    internal uint time;
    internal POINT pt;
}

/// <summary>Window class information for RegisterClassEx.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal unsafe partial struct WNDCLASSEXW
{
    internal uint cbSize;
    internal WNDCLASS_STYLES style;
    internal delegate* unmanaged[Stdcall]<HWND, uint, WPARAM, LPARAM, LRESULT> lpfnWndProc;
    internal int cbClsExtra;
    internal int cbWndExtra;
    internal HINSTANCE hInstance;
    internal HICON hIcon;
    internal HCURSOR hCursor;
    internal HBRUSH hbrBackground;
    internal PCWSTR lpszMenuName;
    internal PCWSTR lpszClassName;
    internal HICON hIconSm;
}

/// <summary>Window class styles (CS_*).</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum WNDCLASS_STYLES : uint
{
    CS_VREDRAW = 0x00000001,
    CS_HREDRAW = 0x00000002,
    CS_DBLCLKS = 0x00000008,
    CS_OWNDC = 0x00000020,
    CS_CLASSDC = 0x00000040,
    CS_PARENTDC = 0x00000080,
    CS_NOCLOSE = 0x00000200,
    CS_SAVEBITS = 0x00000800,
    CS_BYTEALIGNCLIENT = 0x00001000,
    CS_BYTEALIGNWINDOW = 0x00002000,
    CS_GLOBALCLASS = 0x00004000,
    CS_IME = 0x00010000,
    CS_DROPSHADOW = 0x00020000,
}

/// <summary>Window styles (WS_*).</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum WINDOW_STYLE : uint
{
    WS_OVERLAPPED = 0x00000000,
    WS_POPUP = 0x80000000,
    WS_CHILD = 0x40000000,
    WS_MINIMIZE = 0x20000000,
    WS_VISIBLE = 0x10000000,
    WS_DISABLED = 0x08000000,
    WS_CLIPSIBLINGS = 0x04000000,
    WS_CLIPCHILDREN = 0x02000000,
    WS_MAXIMIZE = 0x01000000,
    WS_CAPTION = 0x00C00000,
    WS_BORDER = 0x00800000,
    WS_DLGFRAME = 0x00400000,
    WS_VSCROLL = 0x00200000,
    WS_HSCROLL = 0x00100000,
    WS_SYSMENU = 0x00080000,
    WS_THICKFRAME = 0x00040000,
    WS_GROUP = 0x00020000,
    WS_TABSTOP = 0x00010000,
    WS_MINIMIZEBOX = 0x00020000,
    WS_MAXIMIZEBOX = 0x00010000,
    WS_OVERLAPPEDWINDOW = 0x00CF0000,
}

/// <summary>Extended window styles (WS_EX_*).</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum WINDOW_EX_STYLE : uint
{
    WS_EX_DLGMODALFRAME = 0x00000001,
    WS_EX_NOPARENTNOTIFY = 0x00000004,
    WS_EX_TOPMOST = 0x00000008,
    WS_EX_ACCEPTFILES = 0x00000010,
    WS_EX_TRANSPARENT = 0x00000020,
    WS_EX_MDICHILD = 0x00000040,
    WS_EX_TOOLWINDOW = 0x00000080,
    WS_EX_WINDOWEDGE = 0x00000100,
    WS_EX_CLIENTEDGE = 0x00000200,
    WS_EX_CONTEXTHELP = 0x00000400,
    WS_EX_RIGHT = 0x00001000,
    WS_EX_LEFT = 0x00000000,
    WS_EX_RTLREADING = 0x00002000,
    WS_EX_LEFTSCROLLBAR = 0x00004000,
    WS_EX_CONTROLPARENT = 0x00010000,
    WS_EX_STATICEDGE = 0x00020000,
    WS_EX_APPWINDOW = 0x00040000,
    WS_EX_LAYERED = 0x00080000,
    WS_EX_NOINHERITLAYOUT = 0x00100000,
    WS_EX_NOREDIRECTIONBITMAP = 0x00200000,
    WS_EX_LAYOUTRTL = 0x00400000,
    WS_EX_COMPOSITED = 0x02000000,
    WS_EX_NOACTIVATE = 0x08000000,
}

/// <summary>Which ancestor GetAncestor returns.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum GET_ANCESTOR_FLAGS : uint
{
    GA_PARENT = 1U,
    GA_ROOT = 2U,
    GA_ROOTOWNER = 3U,
}
