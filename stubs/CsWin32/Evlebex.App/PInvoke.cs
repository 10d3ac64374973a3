// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Win32 functions and constants Evlebex.App calls, hand-written in its style (extern methods
// over pointers, with the friendly overloads the code uses).

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.HiDpi;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal static unsafe partial class PInvoke
{
    internal const uint WM_APP = 0x8000;
    internal const uint NIN_SELECT = 0x0400;
    internal const uint NIN_KEYSELECT = 0x0401;
    internal const uint ABM_GETTASKBARPOS = 0x00000005;
    internal const uint ABE_LEFT = 0;
    internal const uint ABE_TOP = 1;
    internal const uint ABE_RIGHT = 2;

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HWND GetForegroundWindow();

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL SetForegroundWindow(HWND hWnd);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL IsWindow(HWND hWnd);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern uint GetWindowThreadProcessId(HWND hWnd, uint* lpdwProcessId);

    internal static uint GetWindowThreadProcessId(HWND hWnd, out uint lpdwProcessId)
    {
        fixed (uint* lpdwProcessIdLocal = &lpdwProcessId)
        {
            return GetWindowThreadProcessId(hWnd, lpdwProcessIdLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL AttachThreadInput(uint idAttach, uint idAttachTo, BOOL fAttach);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL FlashWindowEx(FLASHWINFO* pfwi);

    internal static BOOL FlashWindowEx(in FLASHWINFO pfwi)
    {
        fixed (FLASHWINFO* pfwiLocal = &pfwi)
        {
            return FlashWindowEx(pfwiLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL SetWindowPos(HWND hWnd, HWND hWndInsertAfter, int X, int Y, int cx, int cy, SET_WINDOW_POS_FLAGS uFlags);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetWindowLongPtrW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern nint GetWindowLongPtr_64(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetWindowLongW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern int GetWindowLong_32(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

    /// <summary>GetWindowLongPtrW, which 32-bit Windows exports only as GetWindowLongW.</summary>
    internal static nint GetWindowLongPtr(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex) =>
        IntPtr.Size == 8 ? GetWindowLongPtr_64(hWnd, nIndex) : GetWindowLong_32(hWnd, nIndex);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern nint SetWindowLongPtr_64(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex, nint dwNewLong);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "SetWindowLongW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern int SetWindowLong_32(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex, int dwNewLong);

    /// <summary>SetWindowLongPtrW, which 32-bit Windows exports only as SetWindowLongW.</summary>
    internal static nint SetWindowLongPtr(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex, nint dwNewLong) =>
        IntPtr.Size == 8 ? SetWindowLongPtr_64(hWnd, nIndex, dwNewLong) : SetWindowLong_32(hWnd, nIndex, (int)dwNewLong);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL GetWindowDisplayAffinity(HWND hWnd, uint* pdwAffinity);

    internal static BOOL GetWindowDisplayAffinity(HWND hWnd, out uint pdwAffinity)
    {
        fixed (uint* pdwAffinityLocal = &pdwAffinity)
        {
            return GetWindowDisplayAffinity(hWnd, pdwAffinityLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL SetWindowDisplayAffinity(HWND hWnd, WINDOW_DISPLAY_AFFINITY dwAffinity);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterWindowMessageW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern uint RegisterWindowMessage(char* lpString);

    internal static uint RegisterWindowMessage(string lpString)
    {
        fixed (char* lpStringLocal = lpString)
        {
            return RegisterWindowMessage(lpStringLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HMONITOR MonitorFromRect(RECT* lprc, MONITOR_FROM_FLAGS dwFlags);

    internal static HMONITOR MonitorFromRect(in RECT lprc, MONITOR_FROM_FLAGS dwFlags)
    {
        fixed (RECT* lprcLocal = &lprc)
        {
            return MonitorFromRect(lprcLocal, dwFlags);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HMONITOR MonitorFromWindow(HWND hwnd, MONITOR_FROM_FLAGS dwFlags);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetMonitorInfoW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL GetMonitorInfo(HMONITOR hMonitor, MONITORINFO* lpmi);

    internal static BOOL GetMonitorInfo(HMONITOR hMonitor, ref MONITORINFO lpmi)
    {
        fixed (MONITORINFO* lpmiLocal = &lpmi)
        {
            return GetMonitorInfo(hMonitor, lpmiLocal);
        }
    }

    [DllImport("api-ms-win-shcore-scaling-l1-1-1.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HRESULT GetDpiForMonitor(HMONITOR hmonitor, MONITOR_DPI_TYPE dpiType, uint* dpiX, uint* dpiY);

    internal static HRESULT GetDpiForMonitor(HMONITOR hmonitor, MONITOR_DPI_TYPE dpiType, out uint dpiX, out uint dpiY)
    {
        fixed (uint* dpiYLocal = &dpiY)
        fixed (uint* dpiXLocal = &dpiX)
        {
            return GetDpiForMonitor(hmonitor, dpiType, dpiXLocal, dpiYLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern uint GetDpiForWindow(HWND hwnd);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern int GetSystemMetricsForDpi(SYSTEM_METRICS_INDEX nIndex, uint dpi);

    [DllImport("SHELL32.dll", ExactSpelling = true, EntryPoint = "Shell_NotifyIconW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL Shell_NotifyIcon(NOTIFY_ICON_MESSAGE dwMessage, NOTIFYICONDATAW* lpData);

    internal static BOOL Shell_NotifyIcon(NOTIFY_ICON_MESSAGE dwMessage, in NOTIFYICONDATAW lpData)
    {
        fixed (NOTIFYICONDATAW* lpDataLocal = &lpData)
        {
            return Shell_NotifyIcon(dwMessage, lpDataLocal);
        }
    }

    [DllImport("SHELL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HRESULT Shell_NotifyIconGetRect(NOTIFYICONIDENTIFIER* identifier, RECT* iconLocation);

    internal static HRESULT Shell_NotifyIconGetRect(in NOTIFYICONIDENTIFIER identifier, out RECT iconLocation)
    {
        fixed (RECT* iconLocationLocal = &iconLocation)
        fixed (NOTIFYICONIDENTIFIER* identifierLocal = &identifier)
        {
            return Shell_NotifyIconGetRect(identifierLocal, iconLocationLocal);
        }
    }

    [DllImport("SHELL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern nuint SHAppBarMessage(uint dwMessage, APPBARDATA* pData);

    internal static nuint SHAppBarMessage(uint dwMessage, ref APPBARDATA pData)
    {
        fixed (APPBARDATA* pDataLocal = &pData)
        {
            return SHAppBarMessage(dwMessage, pDataLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HICON CreateIconFromResourceEx(byte* presbits, uint dwResSize, BOOL fIcon, uint dwVer, int cxDesired, int cyDesired, IMAGE_FLAGS Flags);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL DestroyIcon(HICON hIcon);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL GetUserPreferredUILanguages(uint dwFlags, uint* pulNumLanguages, PZZWSTR pwszLanguagesBuffer, uint* pcchLanguagesBuffer);
}
