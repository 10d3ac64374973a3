// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// Windows.Win32.UI.Input.KeyboardAndMouse.HOT_KEY_MODIFIERS (RegisterHotKey) and
// Windows.Win32.UI.WindowsAndMessaging.REGISTER_NOTIFICATION_FLAGS (PowerRegisterSuspendResumeNotification),
// hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;

namespace Windows.Win32.UI.Input.KeyboardAndMouse
{
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum HOT_KEY_MODIFIERS : uint
    {
        MOD_ALT = 0x00000001,
        MOD_CONTROL = 0x00000002,
        MOD_SHIFT = 0x00000004,
        MOD_WIN = 0x00000008,
        MOD_NOREPEAT = 0x00004000,
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum REGISTER_NOTIFICATION_FLAGS : uint
    {
        DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000,
        DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001,
        DEVICE_NOTIFY_CALLBACK = 0x00000002,
        DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 0x00000004,
    }
}
