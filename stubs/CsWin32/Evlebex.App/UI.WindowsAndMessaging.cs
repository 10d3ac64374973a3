// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.UI.WindowsAndMessaging types Evlebex.App uses beyond stubs/CsWin32/Common,
// hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>How FlashWindowEx flashes a window.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct FLASHWINFO
{
    internal uint cbSize;
    internal HWND hwnd;
    internal FLASHWINFO_FLAGS dwFlags;
    internal uint uCount;
    internal uint dwTimeout;
}

/// <summary>Flash states (FLASHW_*).</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum FLASHWINFO_FLAGS : uint
{
    FLASHW_STOP = 0x00000000,
    FLASHW_CAPTION = 0x00000001,
    FLASHW_TRAY = 0x00000002,
    FLASHW_ALL = 0x00000003,
    FLASHW_TIMER = 0x00000004,
    FLASHW_TIMERNOFG = 0x0000000C,
}

/// <summary>Window sizing and positioning flags (SWP_*).</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum SET_WINDOW_POS_FLAGS : uint
{
    SWP_NOSIZE = 0x00000001,
    SWP_NOMOVE = 0x00000002,
    SWP_NOZORDER = 0x00000004,
    SWP_NOACTIVATE = 0x00000010,
    SWP_SHOWWINDOW = 0x00000040,
    SWP_HIDEWINDOW = 0x00000080,
}

/// <summary>The window value GetWindowLongPtr and SetWindowLongPtr read and write.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum WINDOW_LONG_PTR_INDEX
{
    GWL_EXSTYLE = -20,
    GWL_STYLE = -16,
}

/// <summary>Where a window's content may be shown (WDA_*).</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum WINDOW_DISPLAY_AFFINITY : uint
{
    WDA_NONE = 0x00000000,
    WDA_MONITOR = 0x00000001,
    WDA_EXCLUDEFROMCAPTURE = 0x00000011,
}

/// <summary>System metrics (SM_*).</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum SYSTEM_METRICS_INDEX
{
    SM_CXICON = 11,
    SM_CYICON = 12,
    SM_CXSMICON = 49,
    SM_CYSMICON = 50,
}

/// <summary>Image loading flags (LR_*).</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum IMAGE_FLAGS : uint
{
    LR_DEFAULTCOLOR = 0x00000000,
    LR_MONOCHROME = 0x00000001,
    LR_DEFAULTSIZE = 0x00000040,
    LR_SHARED = 0x00008000,
}
