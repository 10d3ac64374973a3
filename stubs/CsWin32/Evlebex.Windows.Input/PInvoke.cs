// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Win32 functions and constants Evlebex.Windows.Input calls, hand-written in its style (a raw extern per
// function, plus the friendly overloads callers use). SetLastError is on the functions whose callers read
// Marshal.GetLastPInvokeError.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.Security;
using Windows.Win32.System.Com;
using Windows.Win32.System.Memory;
using Windows.Win32.System.RemoteDesktop;
using Windows.Win32.System.StationsAndDesktops;
using Windows.Win32.System.Threading;
using Windows.Win32.UI.Accessibility;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

/// <summary>The Win32 functions and constants this assembly calls.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal static partial class PInvoke
{
    internal const uint WM_WTSSESSION_CHANGE = 0x02B1;
    internal const uint EVENT_SYSTEM_FOREGROUND = 0x0003;
    internal const uint WINEVENT_OUTOFCONTEXT = 0x0000;
    internal const uint NOTIFY_FOR_THIS_SESSION = 0;

    /// <summary>The parent that makes a message-only window.</summary>
    internal static readonly HWND HWND_MESSAGE = (HWND)new IntPtr(-3);

    internal static readonly Guid GUID_TFCAT_TIP_KEYBOARD = new Guid(0x34745C63u, 0xB2F0, 0x4784, 0x8B, 0x67, 0x5E, 0x12, 0xC8, 0x70, 0x1A, 0x31);
    internal static readonly Guid CLSID_TF_InputProcessorProfiles = new Guid(0x33C53A50u, 0xF456, 0x4884, 0xB0, 0x49, 0x85, 0xFD, 0x64, 0x3E, 0xCF, 0xED);
    internal static readonly Guid CLSID_CUIAutomation = new Guid(0xFF48DBA4u, 0x60EF, 0x4201, 0xAA, 0x87, 0x54, 0x10, 0x3E, 0xEF, 0x59, 0x4E);
    internal static readonly Guid CLSID_CUIAutomation8 = new Guid(0xE22AD333u, 0xB25F, 0x460C, 0x83, 0xD0, 0x05, 0x81, 0x10, 0x73, 0x95, 0xC9);

    // ---- user32: clipboard ----

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern uint GetClipboardSequenceNumber();

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL OpenClipboard(HWND hWndNewOwner);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL CloseClipboard();

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern uint EnumClipboardFormats(uint format);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetClipboardFormatNameW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern int GetClipboardFormatName(uint format, PWSTR lpszFormatName, int cchMaxCount);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterClipboardFormatW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern uint RegisterClipboardFormat(PCWSTR lpszFormat);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HANDLE GetClipboardData(uint uFormat);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL EmptyClipboard();

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HANDLE SetClipboardData(uint uFormat, HANDLE hMem);

    // ---- user32: keyboard ----

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "VkKeyScanExW", CharSet = CharSet.Unicode)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern short VkKeyScanEx(char ch, HKL dwhkl);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe int ToUnicodeEx(uint wVirtKey, uint wScanCode, byte* lpKeyState, PWSTR pwszBuff, int cchBuff, uint wFlags, HKL dwhkl);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "MapVirtualKeyExW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern uint MapVirtualKeyEx(uint uCode, MAP_VIRTUAL_KEY_TYPE uMapType, HKL dwhkl);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern short GetKeyState(int nVirtKey);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern short GetAsyncKeyState(int vKey);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe int GetKeyboardLayoutList(int nBuff, HKL* lpList);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HKL GetKeyboardLayout(uint idThread);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe uint SendInput(uint cInputs, INPUT* pInputs, int cbSize);

    /// <inheritdoc cref="SendInput(uint, INPUT*, int)"/>
    internal static unsafe uint SendInput(ReadOnlySpan<INPUT> pInputs, int cbSize)
    {
        fixed (INPUT* pInputsLocal = pInputs)
        {
            return SendInput((uint)pInputs.Length, pInputsLocal, cbSize);
        }
    }

    // ---- user32: messages and windows ----

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "PostThreadMessageW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL PostThreadMessage(uint idThread, uint Msg, WPARAM wParam, LPARAM lParam);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "PostMessageW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL PostMessage(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DefWindowProcW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern LRESULT DefWindowProc(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetMessageW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetMessage(MSG* lpMsg, HWND hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

    /// <inheritdoc cref="GetMessage(MSG*, HWND, uint, uint)"/>
    internal static unsafe BOOL GetMessage(out MSG lpMsg, HWND hWnd, uint wMsgFilterMin, uint wMsgFilterMax)
    {
        fixed (MSG* lpMsgLocal = &lpMsg)
        {
            return GetMessage(lpMsgLocal, hWnd, wMsgFilterMin, wMsgFilterMax);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL TranslateMessage(MSG* lpMsg);

    /// <inheritdoc cref="TranslateMessage(MSG*)"/>
    internal static unsafe BOOL TranslateMessage(in MSG lpMsg)
    {
        fixed (MSG* lpMsgLocal = &lpMsg)
        {
            return TranslateMessage(lpMsgLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DispatchMessageW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe LRESULT DispatchMessage(MSG* lpMsg);

    /// <inheritdoc cref="DispatchMessage(MSG*)"/>
    internal static unsafe LRESULT DispatchMessage(in MSG lpMsg)
    {
        fixed (MSG* lpMsgLocal = &lpMsg)
        {
            return DispatchMessage(lpMsgLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterClassExW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe ushort RegisterClassEx(WNDCLASSEXW* param0);

    /// <inheritdoc cref="RegisterClassEx(WNDCLASSEXW*)"/>
    internal static unsafe ushort RegisterClassEx(in WNDCLASSEXW param0)
    {
        fixed (WNDCLASSEXW* param0Local = &param0)
        {
            return RegisterClassEx(param0Local);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "CreateWindowExW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe HWND CreateWindowEx(WINDOW_EX_STYLE dwExStyle, PCWSTR lpClassName, PCWSTR lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, HWND hWndParent, HMENU hMenu, HINSTANCE hInstance, void* lpParam);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL DestroyWindow(HWND hWnd);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HWINEVENTHOOK SetWinEventHook(uint eventMin, uint eventMax, HMODULE hmodWinEventProc, WINEVENTPROC pfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL UnhookWinEvent(HWINEVENTHOOK hWinEventHook);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HWND GetForegroundWindow();

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe uint GetWindowThreadProcessId(HWND hWnd, uint* lpdwProcessId);

    /// <inheritdoc cref="GetWindowThreadProcessId(HWND, uint*)"/>
    internal static unsafe uint GetWindowThreadProcessId(HWND hWnd, out uint lpdwProcessId)
    {
        fixed (uint* lpdwProcessIdLocal = &lpdwProcessId)
        {
            return GetWindowThreadProcessId(hWnd, lpdwProcessIdLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetGUIThreadInfo(uint idThread, GUITHREADINFO* pgui);

    /// <inheritdoc cref="GetGUIThreadInfo(uint, GUITHREADINFO*)"/>
    internal static unsafe BOOL GetGUIThreadInfo(uint idThread, ref GUITHREADINFO pgui)
    {
        fixed (GUITHREADINFO* pguiLocal = &pgui)
        {
            return GetGUIThreadInfo(idThread, pguiLocal);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HWND GetAncestor(HWND hwnd, GET_ANCESTOR_FLAGS gaFlags);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetClassNameW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern int GetClassName(HWND hWnd, PWSTR lpClassName, int nMaxCount);

    /// <inheritdoc cref="GetClassName(HWND, PWSTR, int)"/>
    internal static unsafe int GetClassName(HWND hWnd, Span<char> lpClassName)
    {
        fixed (char* lpClassNameLocal = lpClassName)
        {
            return GetClassName(hWnd, lpClassNameLocal, lpClassName.Length);
        }
    }

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL EnumChildWindows(HWND hWndParent, delegate* unmanaged[Stdcall]<HWND, LPARAM, BOOL> lpEnumFunc, LPARAM lParam);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetWindowLongW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern int GetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "SendMessageTimeoutW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe LRESULT SendMessageTimeout(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam, SEND_MESSAGE_TIMEOUT_FLAGS fuFlags, uint uTimeout, nuint* lpdwResult);

    // ---- user32: desktops ----

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HDESK OpenInputDesktop(DESKTOP_CONTROL_FLAGS dwFlags, BOOL fInherit, DESKTOP_ACCESS_FLAGS dwDesiredAccess);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL CloseDesktop(HDESK hDesktop);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HDESK GetThreadDesktop(uint dwThreadId);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetUserObjectInformationW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetUserObjectInformation(HANDLE hObj, USER_OBJECT_INFORMATION_INDEX nIndex, void* pvInfo, uint nLength, uint* lpnLengthNeeded);

    // ---- kernel32 ----

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern nuint GlobalSize(HGLOBAL hMem);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe void* GlobalLock(HGLOBAL hMem);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL GlobalUnlock(HGLOBAL hMem);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HGLOBAL GlobalAlloc(GLOBAL_ALLOC_FLAGS uFlags, nuint dwBytes);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HGLOBAL GlobalFree(HGLOBAL hMem);

    [DllImport("KERNEL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern uint GetCurrentThreadId();

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL FreeLibrary(HMODULE hLibModule);

    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetModuleHandleW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HMODULE GetModuleHandle(PCWSTR lpModuleName);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL CloseHandle(HANDLE hObject);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HANDLE OpenProcess(PROCESS_ACCESS_RIGHTS dwDesiredAccess, BOOL bInheritHandle, uint dwProcessId);

    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "QueryFullProcessImageNameW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL QueryFullProcessImageName(HANDLE hProcess, PROCESS_NAME_FORMAT dwFlags, PWSTR lpExeName, uint* lpdwSize);

    /// <inheritdoc cref="QueryFullProcessImageName(HANDLE, PROCESS_NAME_FORMAT, PWSTR, uint*)"/>
    internal static unsafe BOOL QueryFullProcessImageName(SafeHandle hProcess, PROCESS_NAME_FORMAT dwFlags, Span<char> lpExeName, ref uint lpdwSize)
    {
        bool hProcessAddRef = false;
        try
        {
            fixed (uint* lpdwSizeLocal = &lpdwSize)
            fixed (char* lpExeNameLocal = lpExeName)
            {
                hProcess.DangerousAddRef(ref hProcessAddRef);
                return QueryFullProcessImageName((HANDLE)hProcess.DangerousGetHandle(), dwFlags, lpExeNameLocal, lpdwSizeLocal);
            }
        }
        finally
        {
            if (hProcessAddRef)
            {
                hProcess.DangerousRelease();
            }
        }
    }

    [DllImport("KERNEL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe WIN32_ERROR GetPackageFamilyName(HANDLE hProcess, uint* packageFamilyNameLength, PWSTR packageFamilyName);

    /// <inheritdoc cref="GetPackageFamilyName(HANDLE, uint*, PWSTR)"/>
    internal static unsafe WIN32_ERROR GetPackageFamilyName(SafeHandle hProcess, ref uint packageFamilyNameLength, Span<char> packageFamilyName)
    {
        bool hProcessAddRef = false;
        try
        {
            fixed (uint* lengthLocal = &packageFamilyNameLength)
            fixed (char* nameLocal = packageFamilyName)
            {
                hProcess.DangerousAddRef(ref hProcessAddRef);
                return GetPackageFamilyName((HANDLE)hProcess.DangerousGetHandle(), lengthLocal, nameLocal);
            }
        }
        finally
        {
            if (hProcessAddRef)
            {
                hProcess.DangerousRelease();
            }
        }
    }

    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "CreateWaitableTimerExW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe HANDLE CreateWaitableTimerEx(SECURITY_ATTRIBUTES* lpTimerAttributes, PCWSTR lpTimerName, uint dwFlags, uint dwDesiredAccess);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL SetWaitableTimer(HANDLE hTimer, long* lpDueTime, int lPeriod, delegate* unmanaged[Stdcall]<void*, uint, uint, void> pfnCompletionRoutine, void* lpArgToCompletionRoutine, BOOL fResume);

    [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL CancelWaitableTimer(HANDLE hTimer);

    // ---- advapi32: tokens ----

    [DllImport("ADVAPI32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL OpenProcessToken(HANDLE ProcessHandle, TOKEN_ACCESS_MASK DesiredAccess, HANDLE* TokenHandle);

    [DllImport("ADVAPI32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetTokenInformation(HANDLE TokenHandle, TOKEN_INFORMATION_CLASS TokenInformationClass, void* TokenInformation, uint TokenInformationLength, uint* ReturnLength);

    [DllImport("ADVAPI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe byte* GetSidSubAuthorityCount(PSID pSid);

    [DllImport("ADVAPI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe uint* GetSidSubAuthority(PSID pSid, uint nSubAuthority);

    // ---- gdi32 ----

    [DllImport("GDI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe uint GetEnhMetaFileBits(HENHMETAFILE hEMF, uint nSize, byte* lpData);

    [DllImport("GDI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe HENHMETAFILE SetEnhMetaFileBits(uint nSize, byte* pb);

    [DllImport("GDI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL DeleteEnhMetaFile(HENHMETAFILE hmf);

    // ---- wtsapi32 ----

    [DllImport("WTSAPI32.dll", ExactSpelling = true, EntryPoint = "WTSQuerySessionInformationW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL WTSQuerySessionInformation(HANDLE hServer, uint SessionId, WTS_INFO_CLASS WTSInfoClass, PWSTR* ppBuffer, uint* pBytesReturned);

    /// <inheritdoc cref="WTSQuerySessionInformation(HANDLE, uint, WTS_INFO_CLASS, PWSTR*, uint*)"/>
    internal static unsafe BOOL WTSQuerySessionInformation(HANDLE hServer, uint SessionId, WTS_INFO_CLASS WTSInfoClass, out PWSTR ppBuffer, out uint pBytesReturned)
    {
        fixed (PWSTR* ppBufferLocal = &ppBuffer)
        fixed (uint* pBytesReturnedLocal = &pBytesReturned)
        {
            return WTSQuerySessionInformation(hServer, SessionId, WTSInfoClass, ppBufferLocal, pBytesReturnedLocal);
        }
    }

    [DllImport("WTSAPI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe void WTSFreeMemory(void* pMemory);

    [DllImport("WTSAPI32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL WTSRegisterSessionNotification(HWND hWnd, uint dwFlags);

    [DllImport("WTSAPI32.dll", ExactSpelling = true, SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL WTSUnRegisterSessionNotification(HWND hWnd);

    // ---- imm32 ----

    [DllImport("IMM32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HWND ImmGetDefaultIMEWnd(HWND param0);

    // ---- ole32 / oleaut32 ----

    [DllImport("OLE32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe HRESULT CoInitializeEx(void* pvReserved, COINIT dwCoInit);

    [DllImport("OLE32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern void CoUninitialize();

    [DllImport("OLE32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe HRESULT CoCreateInstance(Guid* rclsid, IUnknown* pUnkOuter, CLSCTX dwClsContext, Guid* riid, void** ppv);

    /// <inheritdoc cref="CoCreateInstance(Guid*, IUnknown*, CLSCTX, Guid*, void**)"/>
    internal static unsafe HRESULT CoCreateInstance<T>(in Guid rclsid, IUnknown* pUnkOuter, CLSCTX dwClsContext, out T* ppv)
        where T : unmanaged, IComIID
    {
        fixed (Guid* rclsidLocal = &rclsid)
        fixed (Guid* riidLocal = &T.Guid)
        {
            void* ppvLocal;
            HRESULT hr = CoCreateInstance(rclsidLocal, pUnkOuter, dwClsContext, riidLocal, &ppvLocal);
            ppv = (T*)ppvLocal;
            return hr;
        }
    }

    [DllImport("OleAut32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern void SysFreeString(BSTR bstrString);
}
